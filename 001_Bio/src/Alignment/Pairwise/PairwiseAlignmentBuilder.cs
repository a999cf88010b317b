using System.Text;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// Builds a PairwiseAlignment column by column at either end; '-' marks a gap.
    /// </summary>
    public class PairwiseAlignmentBuilder
    {
        /// <summary>
        /// Columns added at the 5' end, in reverse order (the 5'-most column last).
        /// </summary>
        private StringBuilder database5p = new StringBuilder();
        private StringBuilder query5p = new StringBuilder();
        /// <summary>
        /// The given alignment and the columns added at the 3' end, in order.
        /// </summary>
        private StringBuilder database3p = new StringBuilder();
        private StringBuilder query3p = new StringBuilder();

        public PairwiseAlignmentBuilder()
        {
        }

        /// <summary>
        /// Starts from the columns of an existing alignment.
        /// </summary>
        public PairwiseAlignmentBuilder(PairwiseAlignment alignment)
        {
            database3p.Append(alignment.DatabaseSequence.ToString());
            query3p.Append(alignment.QuerySequence.ToString());
        }

        /// <summary>
        /// Adds one column before the first column.
        /// </summary>
        public void Append_5_prime(char database, char query)
        {
            database5p.Append(database);
            query5p.Append(query);
        }

        /// <summary>
        /// Adds one column after the last column.
        /// </summary>
        public void Append_3_prime(char database, char query)
        {
            database3p.Append(database);
            query3p.Append(query);
        }

        /// <summary>
        /// Removes the first columns (all of them if there are fewer).
        /// </summary>
        public void Remove_5_prime(int columns)
        {
            int from5p = System.Math.Min(columns, database5p.Length);
            database5p.Remove(database5p.Length - from5p, from5p);
            query5p.Remove(query5p.Length - from5p, from5p);
            int from3p = System.Math.Min(columns - from5p, database3p.Length);
            database3p.Remove(0, from3p);
            query3p.Remove(0, from3p);
        }

        /// <summary>
        /// Removes the last columns (all of them if there are fewer).
        /// </summary>
        public void Remove_3_prime(int columns)
        {
            int from3p = System.Math.Min(columns, database3p.Length);
            database3p.Remove(database3p.Length - from3p, from3p);
            query3p.Remove(query3p.Length - from3p, from3p);
            int from5p = System.Math.Min(columns - from3p, database5p.Length);
            database5p.Remove(0, from5p);
            query5p.Remove(0, from5p);
        }

        /// <summary>
        /// The columns built so far as a new alignment (empty if there are none).
        /// </summary>
        public PairwiseAlignment GetAlignment()
        {
            return new PairwiseAlignment(GetRow(database5p, database3p), GetRow(query5p, query3p));
        }

        private static ISequence GetRow(StringBuilder reversed5p, StringBuilder row3p)
        {
            ISequence row = SequenceFactory.GetDefaultSequence();
            for (int i = reversed5p.Length - 1; i >= 0; i--)
            {
                row.Append(reversed5p[i]);
            }
            row.Append(row3p.ToString());
            return row;
        }
    }
}
