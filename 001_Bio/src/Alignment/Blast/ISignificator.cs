using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Decides whether BlastN keeps an alignment.
    /// </summary>
    public interface ISignificator
    {
        bool IsSignificant(IPairwiseAlignmentContainer simpleAlignment);
    }
}
