/*
 * Checks PricePair arithmetic. AddMarket and AddBook add into the pair itself, while +, −, Max and
 * Min produce new pairs computed field by field.
 */
using Xunit;

namespace PtSim.Tests
{
    public class PricePairTests
    {
        [Fact]
        public void AddMarketAndAddBookAddValueOrQuantityTimesPrice()
        {
            PricePair pair = new PricePair();
            pair.AddMarket( 3 );
            pair.AddMarket( 10, 2.5f );
            pair.AddBook( 4 );
            pair.AddBook( 2, 1.5f );

            // Market is 3 + 10 × 2.5 = 28, and Book is 4 + 2 × 1.5 = 7.
            Assert.Equal( 28f, pair.Market );
            Assert.Equal( 7f, pair.Book );
        }

        [Fact]
        public void OperatorsAndMaxMinCombineFieldByField()
        {
            PricePair a = new PricePair( 5, 1 );
            PricePair b = new PricePair( 2, 4 );

            PricePair sum = a + b;
            PricePair difference = a - b;
            PricePair max = PricePair.Max( a, b );
            PricePair min = PricePair.Min( a, b );

            Assert.Equal( new[] { 7f, 5f }, new[] { sum.Market, sum.Book } );
            // The difference is 5 − 2 = 3 and 1 − 4 = −3, so negative results are kept.
            Assert.Equal( new[] { 3f, -3f }, new[] { difference.Market, difference.Book } );
            // Each field is chosen separately, so Max mixes fields from both pairs: it takes
            // Market from a and Book from b.
            Assert.Equal( new[] { 5f, 4f }, new[] { max.Market, max.Book } );
            Assert.Equal( new[] { 2f, 1f }, new[] { min.Market, min.Book } );
            // The operands are left as they were.
            Assert.Equal( new[] { 5f, 1f }, new[] { a.Market, a.Book } );
        }
    }
}
