/*
 * Models a gap between two aligned positions in a pairwise nucleotide alignment, holding the start
 * and end coordinates that bound it on both the database and the query sequence. The constructor
 * fixes these coordinates, and no member changes them afterwards. The two gap lengths are worked
 * out from those coordinates on first read and then cached. QueryGap and DatabaseGap test each
 * length against the minimum gap length. Through IPositionable, the gap is located by its database
 * coordinates and its database parent name.
 */
using System;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// This class represents a gap in a pairwise nucleotide sequence alignment.
    /// </summary>
    public class GapInPairwiseNucleotideSequenceAlignment: IPositionable, ILength
    {
        private int startPositionDatabase;
        private int minimumGapLength;
        private int startPositionQuery;
        private int endPositionDatabase;
        private int endPositionQuery;
        private IPairwiseNucleotideSequenceAlignmentContainer parentAlignment;
        /// <summary>
        /// Null means GapLengthQuery has not been read yet. The first read fills it, and later
        /// reads reuse the stored value.
        /// </summary>
        private int? gapLengthQuery;
        private int? gapLengthDatabase;
        private string databaseParent;
        private string queryParent;
        /// <summary>
        /// No argument is checked, and the order is database start and end before query start and
        /// end. Lengths are not computed here, only on first use.
        /// </summary>
        public GapInPairwiseNucleotideSequenceAlignment(int minimumGapLength, 
                                                        int startPositionDatabase, 
                                                        int endPositionDatabase, 
                                                        int startPositionQuery, 
                                                        int endPositionQuery, 
                                                        IPairwiseNucleotideSequenceAlignmentContainer parentAlignment)
        {
            this.minimumGapLength = minimumGapLength;
            this.startPositionDatabase = startPositionDatabase;
            this.startPositionQuery = startPositionQuery;
            this.endPositionDatabase = endPositionDatabase;
            this.endPositionQuery = endPositionQuery;
            this.parentAlignment = parentAlignment;
        }
        /// <summary>
        /// Get the start position of the gap in the database sequence alignment.
        /// </summary>
        public int StartPositionDatabase
        {
            get { return startPositionDatabase; }
        }
        /// <summary>
        /// Get the start position of the gap in the query sequence alignment.
        /// </summary>
        public int StartPositionQuery
        {
            get { return startPositionQuery; }
        }
        /// <summary>
        /// Get the end position of the gap in the database sequence alignment.
        /// </summary>
        public int EndPositionDatabase
        {
            get { return endPositionDatabase; }
        }
        /// <summary>
        /// Get the end position.
        /// </summary>
        public int EndPositionQuery
        {
            get { return endPositionQuery; }
        }
        /// <summary>
        /// Get the gap length in the database sequence.
        /// </summary>
        public int GapLengthDatabase
        {
            get 
            {
                if(null == gapLengthDatabase)
                {
                    // Counts the positions strictly between the two query coordinates. For
                    // example, start 4 and end 10 give 10 - 4 - 1 = 5, adjacent positions give 0,
                    // and equal positions give -1.
                    gapLengthDatabase = endPositionQuery - startPositionQuery - 1;
                }
                return gapLengthDatabase.Value;

            }
        }
        /// <summary>
        /// Get the gap length in the query sequence.
        /// </summary>
        public int GapLengthQuery
        {
            get
            {
                if (null == gapLengthQuery)
                {
                    // Uses the database coordinates in the same way, so start 20 and end 23 give
                    // 2. Caching is valid because the coordinates cannot change after
                    // construction.
                    gapLengthQuery = endPositionDatabase - startPositionDatabase - 1;
                }
                return gapLengthQuery.Value;
            }
        }
        public bool QueryGap
        {
            get
            {
                // The comparison is strict: with a minimum of 3, a query gap length of 3 returns
                // false and only 4 or more returns true.
                if (GapLengthQuery > minimumGapLength)
                {
                    return true;
                }
                return false;
            }
        }
        public bool DatabaseGap
        {
            get
            {
                // The comparison is inclusive: with a minimum of 3, a database gap length of
                // exactly 3 already returns true.
                if (GapLengthDatabase >= minimumGapLength)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Get or set the parent database name.
        /// </summary>
        public string DatabaseParent
        {
            get { return databaseParent;}
            set { databaseParent = value; }
        }
        /// <summary>
        /// Get or set the parent query name.
        /// </summary>
        public string QueryParent
        {
            get { return queryParent; }
            set { queryParent = value; }
        }

        #region IPositionable members

        /// <summary>
        /// Reports the database start, so code that positions this object through IPositionable
        /// sees it in database coordinates, matching End.
        /// </summary>
        int? IPositionable.Start
        {
            get
            {
                return StartPositionDatabase;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public int? End
        {
            get
            {
                return EndPositionDatabase;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public bool? IsRoot
        {
            get
            {
                return false;
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        /// <summary>
        /// Reads and writes the same field as DatabaseParent, so setting either name changes both.
        /// </summary>
        public string ParentName
        {
            get
            {
                return DatabaseParent;
            }
            set
            {
                DatabaseParent = value;
            }
        }
        #endregion

        #region ILength Members

        public long Length
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion
    }
}
