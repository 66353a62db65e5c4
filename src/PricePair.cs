/*
 * Holds a market value and a book value as floats and provides arithmetic on them. The Add methods
 * change this instance in place, adding either a plain amount or quantity times price. The
 * operators, Max and Min build a new pair and leave both inputs unchanged.
 */
using System;

namespace PtSim
{   
    public class PricePair
    {
        public float Market { get; private set; }

        public float Book { get; private set; }

        public PricePair()
        {
        }

        public PricePair( float market, float book )
        {
            Market = market;
            Book = book;
        }

        public void AddMarket( float value )
        {
            Market += value;
        }

        /// <summary>
        /// Adds quantity times price, so 3 units at 2.5 raise Market by 7.5.
        /// </summary>
        public void AddMarket( float quantity, float price )
        {
            Market += quantity * price;
        }

        public void AddBook( float value )
        {
            Book += value;
        }

        public void AddBook( float quantity, float price )
        {
            Book += quantity * price;
        }

        public static PricePair operator +( PricePair v1, PricePair v2 ) => new PricePair( v1.Market + v2.Market, v1.Book + v2.Book );

        public static PricePair operator -( PricePair v1, PricePair v2 ) => new PricePair( v1.Market - v2.Market, v1.Book - v2.Book );

        /// <summary>
        /// Each field is compared separately, so Max of (1, 5) and (3, 2) is (3, 5).
        /// </summary>
        public static PricePair Max( PricePair v1, PricePair v2 ) => new PricePair( Math.Max( v1.Market, v2.Market ), Math.Max( v1.Book, v2.Book ) );

        public static PricePair Min( PricePair v1, PricePair v2 ) => new PricePair( Math.Min( v1.Market, v2.Market ), Math.Min( v1.Book, v2.Book ) );

    }
}
