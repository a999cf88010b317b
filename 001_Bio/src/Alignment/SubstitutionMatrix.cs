using Bio.Alignment.Pairwise;

namespace Bio.Alignment
{
    /// <summary>
    /// Scores a pair of aligned characters and holds the affine gap penalties; the penalties are
    /// positive numbers that the dynamic programming subtracts.
    /// </summary>
    public class SubstitutionMatrix
    {
        /// <summary>
        /// Score of each pair, indexed by (database character, query character); pairs of
        /// characters that were never set score 0.
        /// </summary>
        private float[,] similarity;
        private float gapExistPenalty;
        private float gapExtendPenalty;
        private float highestScore;
        private float lowestScore;

        public SubstitutionMatrix(float[,] similarity, float gapExistPenalty, float gapExtendPenalty)
        {
            this.similarity = similarity;
            this.gapExistPenalty = gapExistPenalty;
            this.gapExtendPenalty = gapExtendPenalty;
            foreach (float value in similarity)
            {
                if (value > highestScore)
                    highestScore = value;
                if (value < lowestScore)
                    lowestScore = value;
            }
        }

        /// <summary>
        /// Score of aligning the database character with the query character.
        /// </summary>
        public float GetSimilarityValue(char database, char query)
        {
            return similarity[database, query];
        }

        public float this[char database, char query]
        {
            get { return similarity[database, query]; }
        }

        /// <summary>
        /// Scores an alignment as the dynamic programming does: each column by the matrix, and each
        /// run of gaps in one row as gap exist penalty plus gap extend penalty per further column.
        /// </summary>
        public float GetScoreForAlignment(PairwiseAlignment alignment)
        {
            float score = 0;
            for (int i = 0; i < alignment.Length; i++)
            {
                char d = alignment.DatabaseSequence[i];
                char q = alignment.QuerySequence[i];
                if (d == '-')
                    score -= (i > 0 && alignment.DatabaseSequence[i - 1] == '-') ? gapExtendPenalty : gapExistPenalty;
                else if (q == '-')
                    score -= (i > 0 && alignment.QuerySequence[i - 1] == '-') ? gapExtendPenalty : gapExistPenalty;
                else
                    score += similarity[d, q];
            }
            return score;
        }

        public float GapExistPenalty
        {
            get { return gapExistPenalty; }
        }

        public float GapExtendPenalty
        {
            get { return gapExtendPenalty; }
        }

        /// <summary>
        /// The best score of any pair (0 if no pair scores above 0).
        /// </summary>
        public float HighestScore
        {
            get { return highestScore; }
        }

        /// <summary>
        /// The worst score of any pair (0 if no pair scores below 0).
        /// </summary>
        public float LowestScore
        {
            get { return lowestScore; }
        }
    }
}
