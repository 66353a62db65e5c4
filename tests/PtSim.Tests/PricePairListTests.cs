/*
 * Checks PricePairList, which keeps one pair per date in date order. Reading an absent date
 * inserts an empty pair, and a position indexer gives access by sorted place. AccumulatedList and
 * BookAccumulatedList derive running totals from the list.
 */
using System;
using System.Linq;
using Xunit;

namespace PtSim.Tests
{
    public class PricePairListTests
    {
        /// <summary>
        /// Most tests add these dates out of order, so passing results show that the list sorts its
        /// entries.
        /// </summary>
        private static readonly DateTime Day1 = new DateTime( 2024, 1, 1 );
        private static readonly DateTime Day2 = new DateTime( 2024, 1, 2 );
        private static readonly DateTime Day3 = new DateTime( 2024, 1, 3 );

        [Fact]
        public void KeepsOnePairPerDateInDateOrder()
        {
            PricePairList list = new PricePairList();
            list[ Day3 ].AddMarket( 3 );
            list[ Day1 ].AddMarket( 1 );
            list[ Day2 ].AddMarket( 2 );
            // The second lookup of Day1 reaches the existing pair, so its market becomes 1 + 10 =
            // 11 and the count stays at 3.
            list[ Day1 ].AddMarket( 10 );

            Assert.Equal( 3, list.Count );
            Assert.Equal( new[] { Day1, Day2, Day3 }, list.Dates );
            Assert.Equal( new[] { 11f, 2f, 3f }, list.Select( pair => pair.Market ) );
            // Position 1 is the second date in sorted order, Day2, not the second pair inserted.
            Assert.Equal( 2f, list[ 1 ].Market );
        }

        [Fact]
        public void LookingUpAMissingDateAddsAnEmptyPair()
        {
            PricePairList list = new PricePairList();
            list[ Day2 ] = new PricePair( 1, 1 );

            // This read changes the list: it inserts a zero pair for Day1, ahead of Day2.
            PricePair found = list[ Day1 ];

            Assert.Equal( 0f, found.Market );
            Assert.Equal( 0f, found.Book );
            Assert.Equal( 2, list.Count );
            Assert.Equal( new[] { Day1, Day2 }, list.Dates );
        }

        [Fact]
        public void PositionIndexerThrowsOutsideTheList()
        {
            PricePairList list = new PricePairList();
            list[ Day1 ] = new PricePair( 1, 1 );

            // Valid positions run from 0 to Count − 1, so with one entry only 0 is accepted.
            Assert.Throws<ArgumentOutOfRangeException>( () => list[ -1 ] );
            Assert.Throws<ArgumentOutOfRangeException>( () => list[ 1 ] );
        }

        [Fact]
        public void AccumulatedListHoldsSeparateRunningTotals()
        {
            PricePairList list = new PricePairList();
            list[ Day2 ] = new PricePair( 2, 20 );
            list[ Day1 ] = new PricePair( 1, 10 );
            list[ Day3 ] = new PricePair( 4, 40 );

            PricePairList accumulated = list.AccumulatedList;

            Assert.Equal( new[] { Day1, Day2, Day3 }, accumulated.Dates );
            // The market totals run 1, then 1 + 2 = 3, then 3 + 4 = 7, in date order rather than
            // insertion order.
            Assert.Equal( new[] { 1f, 3f, 7f }, accumulated.Select( pair => pair.Market ) );
            // A later total is its own object: changing it leaves the earlier ones alone.
            accumulated[ Day3 ].AddMarket( 100 );
            Assert.Equal( 3f, accumulated[ Day2 ].Market );
        }

        [Fact]
        public void BookAccumulatedListSumsBookAndKeepsMarket()
        {
            PricePairList list = new PricePairList();
            list[ Day1 ] = new PricePair( 7, 100 );
            list[ Day2 ] = new PricePair( 9, 50 );

            PricePairList accumulated = list.BookAccumulatedList;

            // Market stays per date at 7 and 9, while Book runs 100, then 100 + 50 = 150.
            Assert.Equal( new[] { 7f, 9f }, accumulated.Select( pair => pair.Market ) );
            Assert.Equal( new[] { 100f, 150f }, accumulated.Select( pair => pair.Book ) );
        }
    }
}
