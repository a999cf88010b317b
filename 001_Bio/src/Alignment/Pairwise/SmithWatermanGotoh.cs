using System;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// Local alignment (Smith-Waterman) with affine gap penalties after Gotoh: a gap of k columns
    /// costs GapExistPenalty + (k - 1) * GapExtendPenalty. The constructor runs the alignment;
    /// positions are 1-based and inclusive. Base of the 454 and the global variants.
    /// </summary>
    public class SmithWatermanGotoh : IDynamicProgramming
    {
        /// <summary>
        /// The move a matrix cell was reached by: Deletion moves along the database (gap in the
        /// query), Insertion along the query (gap in the database), None starts the alignment.
        /// </summary>
        protected enum LastMove
        {
            None,
            Diagonal,
            Deletion,
            Insertion
        }

        protected struct MatrixPosition
        {
            public float score;
            public LastMove lastMove;

            public MatrixPosition(float score, LastMove lastMove)
            {
                this.score = score;
                this.lastMove = lastMove;
            }
        }

        protected ISequence databaseSequence;
        protected ISequence querySequence;
        protected SubstitutionMatrix substitutionMatrix;
        protected float penaltyGapExist;
        protected float penaltyGapExtend;
        protected float highScore;
        /// <summary>
        /// (database length + 1) x (query length + 1); row and column 0 are the borders.
        /// </summary>
        protected MatrixPosition[,] matrix;
        /// <summary>
        /// Best score of a cell reached by a gap in the database (per database position) and by a
        /// gap in the query (per query position).
        /// </summary>
        protected float[] Dk_1;
        protected float[] Qk_1;
        protected int startAlignmentDatabase;
        protected int startAlignmentQuery;
        protected int endAlignmentDatabase;
        protected int endAlignmentQuery;
        protected PairwiseAlignment alignment;

        protected SmithWatermanGotoh()
        {
        }

        public SmithWatermanGotoh(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
        {
            if (databaseSequence.Length < 1 || querySequence.Length < 1)
                throw new InvalidSequenceException("Error in Smith-Waterman-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");

            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;

            InitializeMatrix();
        }

        /// <summary>
        /// Fills the matrix from the top left, keeps the best cell and runs the traceback.
        /// </summary>
        protected virtual void InitializeMatrix()
        {
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
            Dk_1 = new float[databaseSequence.Length + 1];
            Qk_1 = new float[querySequence.Length + 1];

            for (int m = 0; m < matrix.GetLength(0); m++)
            {
                matrix[m, 0] = new MatrixPosition(0, LastMove.None);
                Dk_1[m] = 0 - penaltyGapExist;
            }
            for (int n = 0; n < matrix.GetLength(1); n++)
            {
                matrix[0, n] = new MatrixPosition(0, LastMove.None);
                Qk_1[n] = 0 - penaltyGapExist;
            }

            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    float diagonal = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);
                    Dk_1[i] = Max(matrix[i, j - 1].score - penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    Qk_1[j] = Max(matrix[i - 1, j].score - penaltyGapExist, Qk_1[j] - penaltyGapExtend);

                    matrix[i, j] = GetMaximumPosition(diagonal, Dk_1[i], Qk_1[j], 0);

                    if (matrix[i, j].score > highScore)
                    {
                        highScore = matrix[i, j].score;
                        endAlignmentDatabase = i;
                        endAlignmentQuery = j;
                    }
                }
            }

            Traceback();
        }

        /// <summary>
        /// Walks back from the best cell to a cell with LastMove.None and builds the alignment; a
        /// gap ends where the score before it plus its penalty gives the score after it.
        /// </summary>
        protected virtual void Traceback()
        {
            PairwiseAlignmentBuilder alignmentBuilder = new PairwiseAlignmentBuilder();
            int i = endAlignmentDatabase, j = endAlignmentQuery;

            while (matrix[i, j].lastMove != LastMove.None)
            {
                switch (matrix[i, j].lastMove)
                {
                    case LastMove.Diagonal:
                        alignmentBuilder.Append_5_prime(databaseSequence[i - 1], querySequence[j - 1]);
                        i--; j--;
                        break;
                    case LastMove.Deletion:
                        int ipos = i;
                        do
                        {
                            alignmentBuilder.Append_5_prime(databaseSequence[i - 1], '-');
                            i--;
                        } while (Math.Abs(Math.Round(matrix[i, j].score, 6) - Math.Round(matrix[ipos, j].score + penaltyGapExist + (penaltyGapExtend * ((ipos - i) - 1)), 6)) > 0.0001);
                        break;
                    case LastMove.Insertion:
                        int jpos = j;
                        do
                        {
                            alignmentBuilder.Append_5_prime('-', querySequence[j - 1]);
                            j--;
                        } while (Math.Abs(Math.Round(matrix[i, j].score, 6) - Math.Round(matrix[i, jpos].score + penaltyGapExist + (penaltyGapExtend * ((jpos - j) - 1)), 6)) > 0.0001);
                        break;
                    default:
                        throw new InvalidOperationException("this should not happen");
                }
            }
            // Without a cell above 0 there is no alignment.
            if (endAlignmentDatabase > 0 && endAlignmentQuery > 0)
            {
                startAlignmentDatabase = i + 1;
                startAlignmentQuery = j + 1;
                alignment = alignmentBuilder.GetAlignment();
            }
        }

        protected float Max(float a, float b)
        {
            return a > b ? a : b;
        }

        /// <summary>
        /// The best of the three moves (on ties: diagonal, then gap in the database, then gap in
        /// the query); zero and below starts a new local alignment.
        /// </summary>
        protected MatrixPosition GetMaximumPosition(float diagonal, float gapInDatabase, float gapInQuery, float zero)
        {
            MatrixPosition best = GetMaximumPosition(diagonal, gapInDatabase, gapInQuery);
            if (zero >= best.score)
                best = new MatrixPosition(zero, LastMove.None);
            return best;
        }

        /// <summary>
        /// The best of the three moves, for global alignments.
        /// </summary>
        protected MatrixPosition GetMaximumPosition(float diagonal, float gapInDatabase, float gapInQuery)
        {
            MatrixPosition best = new MatrixPosition(diagonal, LastMove.Diagonal);
            if (gapInDatabase > best.score)
                best = new MatrixPosition(gapInDatabase, LastMove.Insertion);
            if (gapInQuery > best.score)
                best = new MatrixPosition(gapInQuery, LastMove.Deletion);
            return best;
        }

        #region IDynamicProgramming Members

        public PairwiseAlignment GetAlignment()
        {
            return alignment;
        }

        public float Score
        {
            get { return highScore; }
        }

        public virtual int Start_Database
        {
            get { return startAlignmentDatabase; }
        }

        public virtual int Start_Query
        {
            get { return startAlignmentQuery; }
        }

        public virtual int End_Database
        {
            get { return endAlignmentDatabase; }
        }

        public virtual int End_Query
        {
            get { return endAlignmentQuery; }
        }

        #endregion
    }
}
