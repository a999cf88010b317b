using System.Collections.Generic;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Filters out all significant alignments and converts them to
    /// the more abstract IPairwiseAlignmentContainer
    /// </summary>
    public class BlastPostProcessorDefault
        : IBlastPostProcessor
    {
        public BlastPostProcessorDefault()
        {        }

        /// <summary>
        /// No alignment is filtered out; every alignment is only viewed as an
        /// IPairwiseAlignmentContainer. ConvertAll returns a new list, and a null list throws.
        /// </summary>
        public List<IPairwiseAlignmentContainer> GetAlignments(List<PairwiseNucleotideSequenceAlignment> alignments)
        {
            return alignments.ConvertAll<IPairwiseAlignmentContainer>(delegate(PairwiseNucleotideSequenceAlignment alignment)
            {
                return alignment;
            });
        }
    }
}
