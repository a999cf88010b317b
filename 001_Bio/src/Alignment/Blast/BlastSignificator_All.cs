using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// A class which provides a criterion for a Blast run that always has to be satisfied.
    /// </summary>
    /// <remarks>The criterion is "Is this an alignment at all?".
    /// </remarks>
    public class BlastSignificator_All : ISignificator
    {
        /// <summary>
        /// Accepts every alignment. The argument is never read, so even null returns true.
        /// </summary>
        public bool IsSignificant(IPairwiseAlignmentContainer simpleAlignment)
        {
            return true;
        }
    }
}
