/*
 * Keeps price pairs keyed by date in ascending date order, so enumeration, the int indexer and
 * Dates all follow that order. The two derived lists turn per-date values into running totals over
 * that order.
 */
using System;
using System.Collections.Generic;

namespace PtSim
{
    public class PricePairList : IEnumerable<PricePair>
    {
        public int Count => _sortedList.Count;

        public PricePair this[DateTime date]
        {
            // Reading a missing date inserts an empty pair and returns it, so a read raises Count.
            // Later AddMarket or AddBook calls on the returned pair change the stored entry.
            get
            {
                if ( !_sortedList.ContainsKey( date ) )
                {
                    _sortedList[ date ] = new PricePair();
                }
                return _sortedList[ date ];
            }
            set => _sortedList[ date ] = value;
        }

        public PricePair this[int i] => _sortedList.Values[ i ];

        public IList<DateTime> Dates => _sortedList.Keys;

        public PricePairList AccumulatedList
        {
            get
            {
                PricePairList result = new PricePairList();
                PricePair accumulated = new PricePair();
                foreach ( DateTime date in _sortedList.Keys )
                {
                    // The + operator returns a new pair on each step, so every stored total is its
                    // own snapshot: values (1, 2) then (3, 4) give (1, 2) then (4, 6).
                    accumulated += _sortedList[ date ];
                    result[ date ] = accumulated;
                }
                return result;
            }
        }

        public PricePairList BookAccumulatedList
        {
            get
            {
                PricePairList result = new PricePairList();
                float acumulatedBookValue = 0;
                foreach ( DateTime date in _sortedList.Keys )
                {
                    PricePair value = _sortedList[ date ];
                    acumulatedBookValue += value.Book;
                    // Only Book accumulates here, while Market keeps the value of that date alone.
                    result[ date ] = new PricePair( value.Market, acumulatedBookValue );
                }
                return result;
            }
        }

        public IEnumerator<PricePair> GetEnumerator() => _sortedList.Values.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => _sortedList.Values.GetEnumerator();

        private readonly SortedList<DateTime, PricePair> _sortedList = new SortedList<DateTime, PricePair>();
    }
}
