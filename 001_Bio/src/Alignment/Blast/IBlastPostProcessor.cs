using System.Collections.Generic;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Turns the alignments BlastN found for one query (both strands) into the hits it returns.
    /// </summary>
    public interface IBlastPostProcessor
    {
        List<IPairwiseAlignmentContainer> GetAlignments(List<PairwiseNucleotideSequenceAlignment> alignments);
    }
}
