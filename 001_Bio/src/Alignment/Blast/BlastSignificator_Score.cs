using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// A class which provides a criterion for a Blast run
    /// </summary>
    /// <remarks>The criterion is "Has the alignment an adequate score?"
    /// </remarks>
    public class BlastSignificator_Score
        : ISignificator
    {
        /// <summary>
        /// The threshold is inclusive: a score equal to minScore counts as significant.
        /// </summary>
        private int minScore;

        public BlastSignificator_Score(int minScore)
        {
            this.minScore = minScore;
        }

        /// <summary>
        /// A null Score never counts as significant, whatever minScore is.
        /// </summary>
        public bool IsSignificant(IPairwiseAlignmentContainer simpleAlignment)
        {
            if (simpleAlignment.Score >= minScore && simpleAlignment.Score != null)
            {
                return true;
            }

            return false;
        }
    }
}
