using System;
using Bio.Alignment.Blast;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// One local alignment of a query on a database sequence. Positions are 1-based and inclusive;
    /// for a minus strand hit (PlusPlusStrand false) the query positions and the aligned query row
    /// are those of the reverse complemented query.
    /// </summary>
    public class PairwiseNucleotideSequenceAlignment : IPairwiseAlignmentContainer
    {
        private PairwiseAlignment alignment;
        private string databaseParent;
        private string queryParent;
        private int startDatabase;
        private int startQuery;
        private int endDatabase;
        private int endQuery;
        private bool plusPlusStrand = true;
        private float? score = null;
        private SubstitutionMatrix substitutionMatrix;
        private Type algorithmUsedForAlignment;
        private ISignificator significator;
        private int? lengthQueryParent = null;
        private int? lengthDatabaseParent = null;

        public PairwiseNucleotideSequenceAlignment(PairwiseAlignment alignment, string databaseParent, string queryParent,
            int startDatabase, int startQuery, int endDatabase, int endQuery)
        {
            this.alignment = alignment;
            this.databaseParent = databaseParent;
            this.queryParent = queryParent;
            this.startDatabase = startDatabase;
            this.startQuery = startQuery;
            this.endDatabase = endDatabase;
            this.endQuery = endQuery;
        }

        /// <summary>
        /// True if the Significator accepts this alignment.
        /// </summary>
        public bool IsSignificant()
        {
            return significator.IsSignificant(this);
        }

        /// <summary>
        /// The aligned rows, '-' marking gaps.
        /// </summary>
        public PairwiseAlignment Alignment
        {
            get { return alignment; }
        }

        /// <summary>
        /// Name of the database sequence (its whole FASTA header line).
        /// </summary>
        public string DatabaseParent
        {
            get { return databaseParent; }
        }

        /// <summary>
        /// Name of the query sequence (its whole FASTA header line).
        /// </summary>
        public string QueryParent
        {
            get { return queryParent; }
        }

        public int StartDatabase
        {
            get { return startDatabase; }
        }

        public int StartQuery
        {
            get { return startQuery; }
        }

        public int EndDatabase
        {
            get { return endDatabase; }
        }

        public int EndQuery
        {
            get { return endQuery; }
        }

        public bool PlusPlusStrand
        {
            get { return plusPlusStrand; }
            set { plusPlusStrand = value; }
        }

        public float? Score
        {
            get { return score; }
            set { score = value; }
        }

        public SubstitutionMatrix SubstitutionMatrix
        {
            get { return substitutionMatrix; }
            set { substitutionMatrix = value; }
        }

        public Type AlgorithmUsedForAlignment
        {
            get { return algorithmUsedForAlignment; }
            set { algorithmUsedForAlignment = value; }
        }

        public ISignificator Significator
        {
            get { return significator; }
            set { significator = value; }
        }

        public int? LengthQueryParent
        {
            get { return lengthQueryParent; }
            set { lengthQueryParent = value; }
        }

        public int? LengthDatabaseParent
        {
            get { return lengthDatabaseParent; }
            set { lengthDatabaseParent = value; }
        }
    }
}
