/*
 * Joins several partial alignments of one query on one database sequence into a single hit. Names,
 * strand, starts and the query length come from the first part. Scores, lengths, gap counts and
 * SNPs are gathered by walking every part and adding up or concatenating their results, and
 * similarity is averaged with each part's gap-free columns as the weight. The list must hold at
 * least one part for the first-part properties, and SNPExtractor must be set before GetSNPs is
 * called.
 */
using System.Collections.Generic;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// One hit made of several partial alignments (exons) of a query on the same database
    /// sequence and strand, in database order; each part keeps its own positions.
    /// </summary>
    public class CompositePairwiseNucleotideSequenceAlignment : IPairwiseAlignmentContainer, IPairwiseNucleotideSequenceAlignmentContainer
    {
        private List<PairwiseNucleotideSequenceAlignment> alignments;
        private Bio.SNP.ISNPExtractor snpExtractor;
        /// <summary>
        /// A stored number only; nothing here derives it from the parts, so whoever groups the hits
        /// has to set it.
        /// </summary>
        private int count_TotalQueryHits;

        public CompositePairwiseNucleotideSequenceAlignment(List<PairwiseNucleotideSequenceAlignment> alignments)
        {
            // Keeps the caller's list object, not a copy, so parts the caller later adds or
            // removes show up in every property.
            this.alignments = alignments;
        }

        /// <summary>
        /// The parts, in database order.
        /// </summary>
        public List<PairwiseNucleotideSequenceAlignment> Alignments
        {
            get { return alignments; }
        }

        public string DatabaseParent
        {
            // Reading alignments[0] throws ArgumentOutOfRangeException on an empty list; the same
            // holds for every property that reads the first part.
            get { return alignments[0].DatabaseParent; }
        }

        public bool PlusPlusStrand
        {
            get { return alignments[0].PlusPlusStrand; }
        }

        /// <summary>
        /// The sum of the parts' scores; null if no part has a score.
        /// </summary>
        public float? Score
        {
            get
            {
                float? score = null;
                foreach (PairwiseNucleotideSequenceAlignment part in alignments)
                {
                    if (part.Score.HasValue)
                        score = score.GetValueOrDefault() + part.Score.Value;
                }
                return score;
            }
        }

        public int StartDatabase
        {
            get { return alignments[0].StartDatabase; }
        }

        public int StartQuery
        {
            get { return alignments[0].StartQuery; }
        }

        public string QueryParent
        {
            get { return alignments[0].QueryParent; }
        }

        public Bio.SNP.ISNPExtractor SNPExtractor
        {
            // Write-only; GetSNPs calls a method on the stored prototype, so it has to be set
            // first.
            set { snpExtractor = value; }
        }

        /// <summary>
        /// The SNPs of all parts, each part read by its own extractor made by the SNPExtractor
        /// prototype.
        /// </summary>
        public List<Bio.SNP.SNP> GetSNPs()
        {
            List<Bio.SNP.SNP> snps = new List<Bio.SNP.SNP>();
            foreach (PairwiseNucleotideSequenceAlignment part in alignments)
            {
                // Each part gets its own extractor built for it, and its SNPs are appended in list
                // order.
                snps.AddRange(snpExtractor.NewSNPExtactor(part).GetSNPs());
            }
            return snps;
        }

        /// <summary>
        /// The first part whose database range holds the position, or null.
        /// </summary>
        public PairwiseNucleotideSequenceAlignment GetAlignmentCoveringDatabasePosition(int databasePosition)
        {
            foreach (PairwiseNucleotideSequenceAlignment part in alignments)
            {
                // Delegates the range test to each part; a position lying between two parts
                // matches none of them and gives null.
                if (part.GetAlignmentCoveringDatabasePosition(databasePosition) != null)
                {
                    return part;
                }
            }
            return null;
        }

        /// <summary>
        /// Number of alignment columns of all parts.
        /// </summary>
        public long Length
        {
            get
            {
                long length = 0;
                foreach (PairwiseNucleotideSequenceAlignment part in alignments)
                {
                    length += part.Length;
                }
                return length;
            }
        }

        public int? LengthQueryParent
        {
            get { return alignments[0].LengthQueryParent; }
        }

        public int LengthAlignedQuery
        {
            get
            {
                int length = 0;
                foreach (PairwiseNucleotideSequenceAlignment part in alignments)
                {
                    // Each part adds EndQuery - StartQuery + 1, so query bases that two parts
                    // share are counted once per part.
                    length += part.LengthAlignedQuery;
                }
                return length;
            }
        }

        public int LengthAlignmentWithoutGaps
        {
            get
            {
                int length = 0;
                foreach (PairwiseNucleotideSequenceAlignment part in alignments)
                {
                    length += part.LengthAlignmentWithoutGaps;
                }
                return length;
            }
        }

        /// <summary>
        /// The parts' similarities weighted by their columns without gaps.
        /// </summary>
        public float SimilarityWithoutGaps
        {
            get
            {
                float identical = 0;
                foreach (PairwiseNucleotideSequenceAlignment part in alignments)
                {
                    // Turns each part's percent back into an identical-column count: parts at 90
                    // over 100 columns and 80 over 50 give (9000 + 4000) / 150, about 86.7.
                    identical += part.SimilarityWithoutGaps * part.LengthAlignmentWithoutGaps;
                }
                // With no gap-free columns anywhere this is 0/0, which is NaN; a part with none
                // already returns NaN, and NaN times 0 stays NaN, so that part makes the whole
                // result NaN.
                return identical / LengthAlignmentWithoutGaps;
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
            int count = 0;
            foreach (PairwiseNucleotideSequenceAlignment part in alignments)
            {
                // Gaps are counted per part, so a run ending one part and a run starting the next
                // are never joined into one.
                count += part.Count_LongGaps_Database(minimumGapLength);
            }
            return count;
        }

        public int Count_LongGaps_Query(int minimumGapLength)
        {
            int count = 0;
            foreach (PairwiseNucleotideSequenceAlignment part in alignments)
            {
                count += part.Count_LongGaps_Query(minimumGapLength);
            }
            return count;
        }
    }
}
