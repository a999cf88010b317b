/*
 * Aligns a database and a query sequence with affine gap costs, then traces back from the
 * best-scoring cell without letting the alignment end within a set overlap of either sequence's
 * end. The constructor copies the gap penalties from the substitution matrix, stores the inputs
 * and runs InitializeMatrix. InitializeMatrix fills the matrix column by column and finishes by
 * calling Traceback. Traceback follows each cell's lastMove, moves the end back to the first
 * diagonal cell that leaves enough room, and writes coordinates, score and alignment into the
 * inherited fields.
 */
using System;
using Bio.Seq;
using Bio.Seq.Misc;

namespace Bio.Alignment.Pairwise.Misc
{
    public class SmithWatermanGotoh_OneSided_3prime 
        : SmithWatermanGotoh, IStepwiseDynamicProgramming
    {

        #region attributes

        /// <summary>
        /// Size of overlap all last position should hold
        /// </summary>
        int overlap;


        /// <summary>
        /// Starts true and is cleared the first time the fill finds a cell scoring above the
        /// inherited highScore.
        /// </summary>
        bool highScoreAtTheBeginning = true;

        #endregion

        /// <summary>
        /// All work happens here, and overlap must be stored before InitializeMatrix because the
        /// traceback it triggers reads it.
        /// </summary>
        public SmithWatermanGotoh_OneSided_3prime(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix, int overlap)
        {
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;

            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;


            this.overlap = overlap;

            InitializeMatrix();
        }


        /// <summary>
        /// If false, a matrix cell scored higher than the initial high score
        /// </summary>
        public bool HighScoreAtBeginningOfAlignment { get { return highScoreAtTheBeginning; } }

        /// <summary>
        /// Initialized matrix for alignment with affine gap penalty
        /// </summary>
        protected override void InitializeMatrix()
        {
            // initialisation of matrix
            this.matrix = new MatrixPosition[this.databaseSequence.Length + 1, this.querySequence.Length + 1];
            // Dk_1[i] keeps the best open gap in row i as j advances, and Qk_1[j] the best in
            // column j as i advances, so extending a gap costs one lookup instead of a scan.
            Dk_1 = new float[databaseSequence.Length + 1];
            Qk_1 = new float[querySequence.Length + 1];

            matrix[0, 0] = new MatrixPosition(0, LastMove.Diagonal);
            Dk_1[0] = 0;
            Qk_1[0] = 0;

            for (int i = 1; i < matrix.GetLength(0); i++)
            {
                // Borders carry an opened and extended gap instead of zero; with open 10 and
                // extend 1, cell [3,0] gets -12 and its running gap -22.
                float borderScore = 0 - this.penaltyGapExist - this.penaltyGapExtend * (i - 1);
                matrix[i, 0] = new MatrixPosition(borderScore, LastMove.Deletion);
                Dk_1[i] = borderScore - this.penaltyGapExist;
            }

            for (int i = 1; i < matrix.GetLength(1); i++)
            {
                float borderScore = 0 - this.penaltyGapExist - this.penaltyGapExtend * (i - 1);
                matrix[0, i] = new MatrixPosition(borderScore, LastMove.Insertion);
                Qk_1[i] = borderScore - this.penaltyGapExist;
            }



            // fill matrix
            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    float scoreD, scoreQ, scoreS;

                    scoreS = this.matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(this.databaseSequence[i - 1], this.querySequence[j - 1]);

                    // Each gap candidate is the better of opening from the neighbour or extending
                    // the stored run, and the run is saved before the next cell reads it.
                    scoreD = Math.Max(this.matrix[i, j - 1].score - this.penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    Dk_1[i] = scoreD;

                    scoreQ = Math.Max(this.matrix[i - 1, j].score - this.penaltyGapExist, Qk_1[j] - penaltyGapExtend);
                    Qk_1[j] = scoreQ;

                    MatrixPosition matrixEntry = GetMaximumPosition(scoreS, scoreD, scoreQ);
                    matrix[i, j] = matrixEntry;

                    // getting max value for start for traceback
                    if (matrixEntry.score > highScore)
                    {
                        // Only a strictly higher score moves the end, so on ties the first cell
                        // found, in the lowest column, is kept.
                        highScore = matrixEntry.score;
                        endAlignmentDatabase = i;
                        endAlignmentQuery = j;

                        highScoreAtTheBeginning = false;
                    }
                }
            }

            Traceback();
        }

        /// <summary>
        /// Tracebacks using the matrix values for selecting next position
        /// </summary>
        protected override void Traceback()
        {
            if (matrix == null)
                InitializeMatrix();

            // While true, the walk is still too close to the ends and its steps are not written to
            // the alignment.
            bool firstMove = true;
            PairwiseAlignmentBuilder pwAlignBuilder = new PairwiseAlignmentBuilder();

            int i = endAlignmentDatabase;
            int j = endAlignmentQuery;

            while (i != 0 || j != 0)
            {
                switch (matrix[i, j].lastMove)
                {
                        
                    case LastMove.Diagonal:

                        // The first diagonal cell with at least overlap residues after it in both
                        // sequences becomes the new end; for lengths 100 and 80 with overlap 5, i
                        // must be at most 95 and j at most 75.
                        if (firstMove && databaseSequence.Length - i >= overlap && querySequence.Length - j >= overlap)
                        {
                            firstMove = false;
                            endAlignmentDatabase = i;
                            endAlignmentQuery = j;
                            highScore = matrix[i, j].score;
                        }

                        if (!firstMove)
                            pwAlignBuilder.Append_5_prime(databaseSequence[i - 1], querySequence[j - 1]);

                        i--;
                        j--;
                        break;

                    case LastMove.Deletion:

                        // Steps back until the cell's score plus opening and extensions reproduces
                        // the score at k, rounded to two decimals to absorb float error; with open
                        // 10, extend 1 and a gap of three it stops when matrix[k-3,j] equals
                        // matrix[k,j] + 12.
                        int k = i;

                        do
                        {
                            if (!firstMove)
                                pwAlignBuilder.Append_5_prime(databaseSequence[i - 1], '-');

                            i--;
                        }
                        while (Math.Round(matrix[i, j].score, 2) != Math.Round(matrix[k, j].score + penaltyGapExist + penaltyGapExtend * (k - i - 1), 2));

                        break;

                    case LastMove.Insertion:

                        int l = j;

                        do
                        {
                            if (!firstMove)
                                pwAlignBuilder.Append_5_prime('-', querySequence[j - 1]);

                            j--;
                        }
                        while (Math.Round(matrix[i, j].score, 2) != Math.Round(matrix[i, l].score + penaltyGapExist + penaltyGapExtend * (l - j - 1), 2));

                        break;
                    default :
                        throw new InvalidOperationException("this should not happen");
                }
            }

            // checks if minimum one element of traceback was found
            if (endAlignmentDatabase > 0 && endAlignmentQuery > 0)
            {
                // The loop only stops at the origin, so both start coordinates come out as 1.
                startAlignmentDatabase = i + 1;
                startAlignmentQuery = j + 1;

                alignment = pwAlignBuilder.GetAlignment();
            }
        }
    }
}
