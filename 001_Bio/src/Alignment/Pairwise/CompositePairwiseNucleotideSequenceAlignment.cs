using System.Collections.Generic;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// One hit made of several partial alignments (exons) of a query on the same database
    /// sequence and strand, in database order; each part keeps its own positions.
    /// </summary>
    public class CompositePairwiseNucleotideSequenceAlignment : IPairwiseAlignmentContainer
    {
        private List<PairwiseNucleotideSequenceAlignment> alignments;

        public CompositePairwiseNucleotideSequenceAlignment(List<PairwiseNucleotideSequenceAlignment> alignments)
        {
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
    }
}
