/*
 * Holds one local alignment of a query on a database sequence with its coordinates, strand, score
 * and the helpers that judge it. Coordinates, names and the aligned rows are fixed at
 * construction; strand, score, matrix, significator, parent lengths and SNP extractor are set
 * afterwards through properties. LengthAlignedQuery reads the stored query coordinates, while the
 * gap-free length, similarity and long-gap counts rescan the aligned rows on every call.
 * IsSignificant and GetSNPs hand this object to helpers that must be set beforehand.
 */
using System;
using System.Collections.Generic;
using Bio.Alignment.Blast;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// One local alignment of a query on a database sequence. Positions are 1-based and inclusive;
    /// for a minus strand hit (PlusPlusStrand false) the query positions and the aligned query row
    /// are those of the reverse complemented query.
    /// </summary>
    public class PairwiseNucleotideSequenceAlignment : IPairwiseAlignmentContainer, IPairwiseNucleotideSequenceAlignmentContainer
    {
        private PairwiseAlignment alignment;
        private string databaseParent;
        private string queryParent;
        private int startDatabase;
        private int startQuery;
        private int endDatabase;
        private int endQuery;
        /// <summary>
        /// Plus strand until set otherwise, since the constructor takes no strand.
        /// </summary>
        private bool plusPlusStrand = true;
        /// <summary>
        /// Null means no score was assigned; a composite skips such parts when summing.
        /// </summary>
        private float? score = null;
        private SubstitutionMatrix substitutionMatrix;
        private Type algorithmUsedForAlignment;
        private ISignificator significator;
        /// <summary>
        /// Null until set; nothing here computes it from a sequence.
        /// </summary>
        private int? lengthQueryParent = null;
        private int? lengthDatabaseParent = null;
        private Bio.SNP.ISNPExtractor snpExtractor;
        private int count_TotalQueryHits;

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
            // Needs Significator set first, since the call goes through it with this object as the
            // container.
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

        public Bio.SNP.ISNPExtractor SNPExtractor
        {
            set { snpExtractor = value; }
        }

        /// <summary>
        /// The SNPs that an extractor made by the SNPExtractor prototype finds in this alignment.
        /// </summary>
        public List<Bio.SNP.SNP> GetSNPs()
        {
            // Needs SNPExtractor set first: the stored prototype builds a new extractor for this
            // alignment, and that extractor's SNPs are returned.
            return snpExtractor.NewSNPExtactor(this).GetSNPs();
        }

        /// <summary>
        /// This alignment if StartDatabase..EndDatabase holds the position, else null.
        /// </summary>
        public PairwiseNucleotideSequenceAlignment GetAlignmentCoveringDatabasePosition(int databasePosition)
        {
            // Both ends are inclusive, so a hit on 100..250 covers 100 and 250 but not 251.
            if (databasePosition >= startDatabase && databasePosition <= endDatabase)
            {
                return this;
            }
            return null;
        }

        /// <summary>
        /// Number of alignment columns.
        /// </summary>
        public long Length
        {
            get { return alignment.Length; }
        }

        public int LengthAlignedQuery
        {
            // Taken from the stored query coordinates, not from the rows: 5..12 gives 8, whatever
            // gaps the rows hold.
            get { return endQuery - startQuery + 1; }
        }

        public int LengthAlignmentWithoutGaps
        {
            get
            {
                int count = 0;
                for (int i = 0; i < alignment.Length; i++)
                {
                    // Counts columns where neither row has a '-'; SimilarityWithoutGaps calls this
                    // too, so the rows are scanned twice there.
                    if (alignment.DatabaseSequence[i] != '-' && alignment.QuerySequence[i] != '-') count++;
                }
                return count;
            }
        }

        public float SimilarityWithoutGaps
        {
            get
            {
                int identical = 0;
                for (int i = 0; i < alignment.Length; i++)
                {
                    // A column is identical only when the database char is not '-' and equals the
                    // query char, which also rules out a gap in the query; chars compare exactly,
                    // so 'a' and 'A' differ.
                    if (alignment.DatabaseSequence[i] != '-' && alignment.DatabaseSequence[i] == alignment.QuerySequence[i]) identical++;
                }
                // Percent of gap-free columns: 45 identical of 50 gives 90. Without gap-free
                // columns identical is 0 as well, and 0/0 gives NaN.
                return 100f * identical / LengthAlignmentWithoutGaps;
            }
        }

        public int Count_TotalQueryHits
        {
            get { return count_TotalQueryHits; }
            set { count_TotalQueryHits = value; }
        }

        public int Count_LongGaps(int minimumGapLength)
        {
            return Count_LongGaps_Database(minimumGapLength) + Count_LongGaps_Query(minimumGapLength);
        }

        public int Count_LongGaps_Database(int minimumGapLength)
        {
            return CountLongGaps(alignment.DatabaseSequence, minimumGapLength);
        }

        public int Count_LongGaps_Query(int minimumGapLength)
        {
            return CountLongGaps(alignment.QuerySequence, minimumGapLength);
        }

        /// <summary>
        /// Runs of '-' in the row that are at least minimumGapLength long.
        /// </summary>
        private static int CountLongGaps(ISequence row, int minimumGapLength)
        {
            int count = 0;
            int run = 0;
            // Goes one step past the last column so that a gap run ending the row is still closed
            // and counted.
            for (int i = 0; i <= row.Length; i++)
            {
                if (i < row.Length && row[i] == '-')
                {
                    run++;
                }
                else
                {
                    // With minimumGapLength 2, the row AC--G--- closes runs of 2 and 3 and counts
                    // both; with 3 it counts one. The run > 0 test keeps a zero or negative
                    // minimum from counting non-gap columns.
                    if (run > 0 && run >= minimumGapLength) count++;
                    run = 0;
                }
            }
            return count;
        }
    }
}
