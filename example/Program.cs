/*
 * Builds a date-keyed list of market and book amounts and prints each date's running totals from
 * two accumulated views. It then shows the .pt files under a folder in a tree whose selection sets
 * the window title.
 */
using System;
using System.Windows.Forms;
using PtSim.Controls;

namespace PtSim.Example
{
    internal static class Program
    {
        /// <summary>
        /// Prints the running totals of a few dated trades, then shows the .pt files of the folder
        /// named by the first argument.
        /// </summary>
        [STAThread]
        private static void Main( string[] args )
        {
            PricePairList list = new PricePairList();
            // Dates may be added in any order, because the list keeps its dates sorted; this pair
            // comes last despite being added first. Its market value is 10 × 2.5 = 25.
            list[ new DateTime( 2024, 1, 3 ) ].AddMarket( 10, 2.5f );
            // Indexing a date that is not yet present adds an empty pair, so nothing has to be
            // created first.
            list[ new DateTime( 2024, 1, 1 ) ].AddMarket( 100 );
            list[ new DateTime( 2024, 1, 1 ) ].AddBook( 100 );
            list[ new DateTime( 2024, 1, 2 ) ].AddMarket( 80 );
            list[ new DateTime( 2024, 1, 2 ) ].AddBook( 50 );

            // For market, the totals are 100, 180 and 205. BookAccumulatedList keeps each day's
            // market amount (100, 80, 25) and runs only the book amounts: 100, 150, 150.
            PricePairList accumulated = list.AccumulatedList;
            PricePairList bookAccumulated = list.BookAccumulatedList;
            Console.WriteLine( "date        total market  total book  market  running book" );
            foreach ( DateTime date in list.Dates )
            {
                Console.WriteLine( "{0:yyyy-MM-dd}  {1,12}  {2,10}  {3,6}  {4,12}", date,
                    accumulated[ date ].Market, accumulated[ date ].Book, bookAccumulated[ date ].Market, bookAccumulated[ date ].Book );
            }

            Form form = new Form { Text = "PtSim" };
            PtFileTreeView tree = new PtFileTreeView { Dock = DockStyle.Fill };
            form.Controls.Add( tree );
            // At least one argument is required. Setting the folder builds the tree, and a missing
            // folder leaves it empty.
            tree.RootDirectory = args[ 0 ];
            // SelectedFile is null when a folder node is selected, so the title then ends with the
            // separator.
            tree.AfterSelect += ( sender, e ) => form.Text = "PtSim - " + tree.SelectedFile;
            Application.Run( form );
        }
    }
}
