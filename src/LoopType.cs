namespace PtSim
{
    /// <summary>
    /// Loop type enumeration
    /// </summary>
    public enum LoopType
    {
        /// <summary>
        /// Order of loops used when running the simulation.
        /// </summary>
        BrandAndDate,
        DateOnly,
    }
}
