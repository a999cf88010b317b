using System.Collections.Generic;

namespace Bio.Alignment.Pairwise.Misc
{
    /// <summary>
    /// Resolves the overlaps between partial alignments (exons) of one query on one database
    /// sequence and strand.
    /// </summary>
    public interface IIntronBoundaryPolishing
    {
        List<PairwiseNucleotideSequenceAlignment> GetPolishedAlignments(List<PairwiseNucleotideSequenceAlignment> toPolish);
    }
}
