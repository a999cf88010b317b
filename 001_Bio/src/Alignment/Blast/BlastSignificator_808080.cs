using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// A criterion which can be passed to a Blast run.
    /// Pairwise alignments obtained from a Blast run will be dropped, if they do not
    /// satisfy these criteria.
    /// </summary>
    /// <remarks>
    /// These criteria are 
    /// - summed alignment length has to be at least 80 bp long
    /// - 80% similarity has to be reached in at least 80 consecutive bp
    /// @see IBlastPostProcessor
    /// </remarks>
    public class BlastSignificator_808080 :
        ISignificator
    {
        /// <summary>
        /// Both aligned lengths must be at least 80 before the similarity window is tried; 79 on
        /// either side rejects.
        /// </summary>
        public bool IsSignificant(IPairwiseAlignmentContainer simpleAlignment)
        {
            if (simpleAlignment.LengthAlignedDatabase < 80 ||
                simpleAlignment.LengthAlignedQuery < 80)
            {
                return false;
            }
            // In this string, '|' marks a similar position. Every other character counts as not
            // similar.
            ISequence alignment = simpleAlignment.Alignment.SimilaritySequence;
            SimilaritySlider similarityCounter = new SimilaritySlider();
            // Fills the first 80-column window before any percentage is tested.
            for (int i = 0; i < 80; i++)
            {
                similarityCounter.Add(alignment[i]);
            }
            if (similarityCounter.SimilarityPercent() >= 80)
            {
                return true;                  // m_accept
            }
            else
            {
                // Slides the window one column at a time, adding the new column and dropping the
                // one 80 positions back, so every window holds exactly 80 columns.
                for (int i = 80; i < alignment.Length; i++)
                {
                    similarityCounter.Add(alignment[i]);
                    similarityCounter.Remove(alignment[i - 80]);
                    if (similarityCounter.SimilarityPercent() >= 80)
                    {
                        return true;          // m_accept
                    }
                }
            }
            return false;                     // m_decline
        }
        private class SimilaritySlider
        {
            private int countSimilar;
            public SimilaritySlider()
            {
            }

            public void Add(char c)
            {
                if (c == '|')
                {
                    countSimilar++;
                }
            }

            public void Remove(char c)
            {
                if (c == '|')
                {
                    countSimilar--;
                }
            }

            /// <summary>
            /// The window size is fixed at 80. For example, 64 '|' give 64*100/80 = 80.0 and are
            /// accepted, while 63 give 78.75 and are rejected.
            /// </summary>
            public float SimilarityPercent()
            {
                return (countSimilar * 100 / 80F);
            }
        }
    }
}
