/*
 * Computes a local pairwise alignment whose gap-opening cost changes along each sequence and falls
 * through runs of a repeated base, all from inside the public constructor. InitializeMatrix
 * allocates the score matrix and the gap tracks, then calls ProcessGapExistPenalty to build the
 * per-position costs and run-boundary flags. It then fills the matrix from the bottom-right corner
 * backwards and calls Traceback. Traceback starts at the best cell and walks toward higher
 * indexes, using the same cost arrays and flags to find where each gap ends. The ToString helpers
 * print those arrays and need the constructor to have run.
 */
using System;
using System.Text;
using Bio;
using Bio.Seq;

namespace Bio.Alignment.Pairwise.Misc
{
    /// <summary>
    /// This class implements the 454MCFE alignment algorithm 
    /// </summary>
    public class SmithWatermanGotoh_454MCFE : SmithWatermanGotoh
    {
        /// <summary>
        /// Gap-opening cost for each database index 0..Length, built by ProcessGapExistPenalty; the
        /// fill and Traceback read it only through Math.Min with geQ.
        /// </summary>
        float[] geD;
        float[] geQ;
        /// <summary>
        /// True at index i when database base i differs from base i-1, marking the start of a new
        /// base; index 0 and index Length are never set.
        /// </summary>
        bool[] boundaryD;
        bool[] boundaryQ;
        /// <summary>
        /// Positions just before a run of one base that still get the run's scoreThreshold cost
        /// instead of penaltyGapExist; with 3, a run starting at index 10 reaches back to index 7.
        /// </summary>
        int homopolymereInfluence = 3;

        /// <summary>
        /// Deletion score of the variable-cost gap track, one entry per database index; it opens at
        /// only the extend cost, while Dk_1 keeps the plain affine track.
        /// </summary>
        float[] Dk_1_var;
        bool[] dk_1_var_boundary;
        bool[] qk_1_var_boundary;
        float[] Qk_1_var;
        /// <summary>
        /// Amount taken off a variable track at each run boundary during the fill, and added back
        /// to the gap cost in Traceback; set in ProcessGapExistPenalty.
        /// </summary>
        float boundaryCrossPenalty;


        /// <summary>
        /// Sets nothing, so the ToString helpers throw on the null arrays unless InitializeMatrix
        /// has run.
        /// </summary>
        protected SmithWatermanGotoh_454MCFE()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SmithWatermanGotoh_454MCFE class.
        /// </summary>
        /// <param name="databaseSequence">database sequence or horizontal sequence</param>
        /// <param name="querySequence">query sequence or vertical sequence</param>
        /// <param name="substitutionMatrix">substitutionMatrix</param>
        public SmithWatermanGotoh_454MCFE(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
        {
            // ProcessGapExistPenalty and the backward fill both index position Length - 1, so each
            // sequence needs at least one base.
            if (databaseSequence.Length < 1 || querySequence.Length < 1)
                throw new InvalidSequenceException("Error in Smith-Waterman-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;
            // Runs the fill and the traceback, so a constructed object already holds its
            // alignment.
            InitializeMatrix();
        }

        protected override void InitializeMatrix()
        {
            // The extra row and column at index Length are the zero edges that the backward fill
            // starts from.
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
            Dk_1 = new float[databaseSequence.Length + 1];
            Dk_1_var = new float[databaseSequence.Length + 1];
            dk_1_var_boundary = new bool[databaseSequence.Length + 1];
            qk_1_var_boundary = new bool[querySequence.Length + 1];
            Qk_1 = new float[querySequence.Length + 1];
            Qk_1_var = new float[querySequence.Length + 1];

            // initialize edge cells of matrix, we allow free gaps
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                // Traceback stops on any cell whose move is None, so these edges end every walk
                // that reaches them.
                matrix[i, querySequence.Length] = new MatrixPosition(0, LastMove.None);
                Dk_1[i] = 0f - penaltyGapExist;
                Dk_1_var[i] = 0f;
            }
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                matrix[databaseSequence.Length, j] = new MatrixPosition(0, LastMove.None);
                Qk_1[j] = 0f - penaltyGapExist;
                Qk_1_var[j] = 0f;
            }
            // Must come before the fill, which reads geD, geQ, boundaryD, boundaryQ and
            // boundaryCrossPenalty.
            ProcessGapExistPenalty();


            // calculation of matrix
            for (int j = querySequence.Length - 1; j >= 0; j--)
            {
                // Both loops count down, so the cells to the right, below and diagonally
                // below-right that each cell reads are already final.
                for (int i = databaseSequence.Length - 1; i >= 0; i--)
                {
                    // The cheaper of the two sequences' opening costs at this cell is the one
                    // charged by the variable tracks.
                    float minimumGapPenalty = Math.Min(geD[i], geQ[j]);
                    float similarityValue = matrix[i + 1, j + 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i], querySequence[j]);


                    // Score deletion
                    Dk_1[i] = Max(matrix[i, j + 1].score - penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    // The variable track opens at the extend cost; line below adds extend back and
                    // subtracts minimumGapPenalty. Exist 10, extend 1, minimumGapPenalty 3, from
                    // score 12: 12 - 1 = 11, then 11 + 1 - 3 = 9, which beats the affine 12 - 10 =
                    // 2.
                    Dk_1_var[i] = Max(matrix[i, j + 1].score - penaltyGapExtend, Dk_1_var[i] - penaltyGapExtend);
                    // Taken off after the update, so each step where the next query position
                    // starts a new base costs the variable track boundaryCrossPenalty more; Dk_1
                    // is never charged.
                    if (boundaryQ[j + 1])
                    {
                        Dk_1_var[i] = Dk_1_var[i] - boundaryCrossPenalty;
                    }
                    float scoreDeletion = Math.Max(Dk_1[i], (Dk_1_var[i] + penaltyGapExtend - minimumGapPenalty));

                    // Score insertion
                    Qk_1[j] = Max(matrix[i + 1, j].score - penaltyGapExist, Qk_1[j] - penaltyGapExtend);
                    Qk_1_var[j] = Max(matrix[i + 1, j].score - penaltyGapExtend, Qk_1_var[j] - penaltyGapExtend);
                    if (boundaryD[i + 1])
                    {
                        Qk_1_var[j] = Qk_1_var[j] - boundaryCrossPenalty;
                    }
                    float scoreInsertion = Math.Max(Qk_1[j], (Qk_1_var[j] + penaltyGapExtend - minimumGapPenalty));
                    // Zero is passed as a fourth candidate beside the diagonal, deletion and
                    // insertion scores.
                    matrix[i, j] = GetMaximumPosition(similarityValue, scoreDeletion, scoreInsertion, 0f);

                    // Strict comparison keeps the first best cell met; since j and i count down,
                    // ties go to the larger j, then the larger i.
                    if (matrix[i, j].score > highScore)
                    {
                        highScore = matrix[i, j].score;
                        startAlignmentDatabase = i;
                        startAlignmentQuery = j;
                    }
                }
            }
            Traceback();
        }

        /// <summary>
        /// Creates the array of the gap existence penalty
        /// for the affine space gap model.
        /// </summary>
        private void ProcessGapExistPenalty()
        {
            // see where the gap penalty boundary stop...
            float trueGapPenalty = Math.Abs(substitutionMatrix.HighestScore) + Math.Abs(substitutionMatrix.LowestScore) - 0.1f;
            // Example: exist 10, extend 1, highest 5, lowest -4 gives 5 + 4 - 0.1 = 8.9, then 10 -
            // 8.9 = 1.1; a result below extend is raised to extend + 0.1.
            trueGapPenalty = penaltyGapExist - trueGapPenalty;
            trueGapPenalty = trueGapPenalty < penaltyGapExtend ? penaltyGapExtend + .1f : trueGapPenalty;
            // With extend 1 this is 1.5, capped at the same 8.9 bound from the example above.
            boundaryCrossPenalty = 1.5f * penaltyGapExtend;
            if (boundaryCrossPenalty > (Math.Abs(substitutionMatrix.HighestScore) + Math.Abs(substitutionMatrix.LowestScore) - 0.1f))
                boundaryCrossPenalty = Math.Abs(substitutionMatrix.HighestScore) + Math.Abs(substitutionMatrix.LowestScore) - 0.1f;
            geD = new float[databaseSequence.Length + 1];
            geQ = new float[querySequence.Length + 1];
            boundaryD = new bool[databaseSequence.Length + 1];
            boundaryQ = new bool[querySequence.Length + 1];
            for (int i = 0; i < boundaryD.Length; i++)
                boundaryD[i] = false;
            for (int i = 0; i < boundaryQ.Length; i++)
                boundaryQ[i] = false;

            // ge = Score for gap opening in database sequence with respect to original sequence
            // start and last positions have free gap penalty !!!
            geD[databaseSequence.Length] = penaltyGapExist;
            geQ[querySequence.Length] = penaltyGapExist;
            if (databaseSequence.Length >= 1)
                geD[databaseSequence.Length - 1] = penaltyGapExist; //overtaken Dk_1[databaseSequence.Length] position
            if (querySequence.Length >= 1)
                geQ[querySequence.Length - 1] = penaltyGapExist; //overtaken Qk_1[querySequence.Length] position

            // two steps needed to allow penalty which increases with the gapLength, 
            // since in this case this a +/- 1 indiscrimination arises...

            // Processing database sequence
            int threshold = databaseSequence.Length + 1;
            float scoreThreshold = -1;
            // Scans right to left and stops at 1 because each step compares base i with base i-1.
            for (int i = databaseSequence.Length - 1; i > 0; i--)
            {
                if (databaseSequence[i] != databaseSequence[i - 1])
                {
                    // Within homopolymereInfluence positions before the last run the reduced
                    // scoreThreshold is used; further away the full penaltyGapExist applies.
                    if ((i - 1) >= threshold)
                        geD[i - 1] = scoreThreshold;
                    else
                        geD[i - 1] = penaltyGapExist;

                    boundaryD[i] = true;
                }
                else
                {
                    int numberOfGaps = 1;
                    // Counts the run of equal bases ending at i; numberOfGaps ends as its length,
                    // at least 2 in this branch.
                    for (; (i - numberOfGaps) >= 0 && databaseSequence[i] == databaseSequence[i - numberOfGaps]; numberOfGaps++) ;
                    float decreaseGap;

                    // Spreads the drop from geD[i] down to trueGapPenalty over the run. Run of 4
                    // with geD[i] 10 and trueGapPenalty 1.1: step 8.9 / 3 ≈ 2.97, giving 10, 7.03,
                    // 4.07, 1.1.
                    decreaseGap = (geD[i] - trueGapPenalty) / (numberOfGaps - 1);
                    // Equals the run's first index minus homopolymereInfluence; scoreThreshold is
                    // the cost one step above the run's lowest, 4.07 in the example above.
                    threshold = i - numberOfGaps - homopolymereInfluence + 1;
                    scoreThreshold = trueGapPenalty + decreaseGap;

                    int n = 0;
                    for (; n < (numberOfGaps - 1); n++)
                    {
                        geD[i - 1 - n] = geD[i - n] - decreaseGap; // overwritting of Dk_1[] position
                    }
                    // After the loop decrements, i lands on the run's first index, so its left
                    // neighbour is compared next and marked as a boundary.
                    i = i - (n - 1);
                }
            }
            // Processing query sequence with same algorithm
            threshold = querySequence.Length + 1;
            scoreThreshold = -1;
            for (int i = querySequence.Length - 1; i > 0; i--)
            {
                if (querySequence[i] != querySequence[i - 1])
                {
                    if ((i - 1) >= threshold)
                        geQ[i - 1] = scoreThreshold;
                    else
                        geQ[i - 1] = penaltyGapExist;

                    boundaryQ[i] = true;
                }
                else
                {
                    int numberOfGaps = 1;
                    for (; (i - numberOfGaps) >= 0 && querySequence[i] == querySequence[i - numberOfGaps]; numberOfGaps++) ;
                    float decreaseGap;

                    decreaseGap = (geQ[i] - trueGapPenalty) / (numberOfGaps - 1);
                    threshold = i - numberOfGaps - homopolymereInfluence + 1;
                    scoreThreshold = trueGapPenalty + decreaseGap;

                    int n = 0;
                    for (; n < (numberOfGaps - 1); n++)
                    {
                        geQ[i - 1 - n] = geQ[i - n] - decreaseGap; // overwritting of Dk_1[] position
                    }
                    i = i - (n - 1);
                }
            }


        }



        protected override void Traceback()
        {
            PairwiseAlignmentBuilder pwAlignment = new PairwiseAlignmentBuilder();
            // Begins at the best cell found by the fill and moves toward higher indexes, the
            // direction the fill came from.
            int currentI = startAlignmentDatabase, currentJ = startAlignmentQuery;
            float gapPenalty = penaltyGapExist;

            while (matrix[currentI, currentJ].lastMove != LastMove.None)
            {
                switch (matrix[currentI, currentJ].lastMove)
                {
                    case LastMove.Diagonal:
                        pwAlignment.Append_3_prime(databaseSequence[currentI], querySequence[currentJ]);
                        currentI++;
                        currentJ++;
                        break;
                    case LastMove.Deletion:
                        int currentOldI = currentI;
                        // Same minimum rule as the fill, giving the opening cost that may have
                        // produced this gap.
                        gapPenalty = Math.Min(geD[currentI], geQ[currentJ]);
                        // as long as number of match score stays the same with gap extend penalty, indicates a jump over gap
                        do
                        {
                            pwAlignment.Append_3_prime(databaseSequence[currentI], '-');
                            // Only a reduced-cost gap is adjusted; each boundary it passes raises
                            // the cost by boundaryCrossPenalty, never above penaltyGapExist.
                            if (gapPenalty != penaltyGapExist)
                            {
                                if (boundaryD[currentI + 1])
                                {
                                    // If you are crossing a boundary then immediately the gap score should jump
                                    // to the normal gap extension penalty. Hence, it has to be increased by boundary cross penalty
                                    gapPenalty = gapPenalty + boundaryCrossPenalty;
                                    if (gapPenalty > penaltyGapExist)
                                        gapPenalty = penaltyGapExist;
                                }
                            }
                            currentI++;
                        }
                        // Keeps extending until the cell reached scores the old cell plus opening
                        // cost plus extend per further base, compared after rounding to 6 decimals
                        // within 0.0001.
                        while (Math.Abs(Math.Round(matrix[currentI, currentJ].score, 6) -
                               Math.Round(matrix[currentOldI, currentJ].score + gapPenalty +
                               penaltyGapExtend * (currentI - currentOldI - 1), 6)) > .0001);
                        break;

                    case LastMove.Insertion:
                        int currentOldJ = currentJ;
                        gapPenalty = Math.Min(geD[currentI], geQ[currentJ]);
                        do
                        {
                            pwAlignment.Append_3_prime('-', querySequence[currentJ]);
                            if (gapPenalty != penaltyGapExist)
                            {

                                if (boundaryQ[currentJ + 1])
                                {
                                    // If you are crossing a boundary then immediately the gap score should jump
                                    // to the normal gap extension penalty. Hence, it has to be increased by boundary cross penalty
                                    gapPenalty = gapPenalty + boundaryCrossPenalty;
                                    if (gapPenalty > penaltyGapExist)
                                        gapPenalty = penaltyGapExist;
                                }
                            }
                            currentJ++;
                        }
                        while (Math.Abs(Math.Round(matrix[currentI, currentJ].score, 6) -
                              Math.Round(matrix[currentI, currentOldJ].score + gapPenalty +
                              penaltyGapExtend * (currentJ - currentOldJ - 1), 6)) > .0001);
                        break;

                    default:
                        throw new InvalidOperationException("this should not happen");
                }
            }
            // With no positive score the alignment and all coordinates are left unset.
            if (highScore > 0)
            {
                endAlignmentDatabase = currentI;
                endAlignmentQuery = currentJ;
                alignment = pwAlignment.GetAlignment();
                // because of the way the alignment is read we have to increment by one to get correct display coordinates
                startAlignmentQuery++;
                startAlignmentDatabase++;
            }
        }
        /// <summary>
        /// Each cost is truncated to int and written with no separator, so costs 10, 7.03, 4.07
        /// print as "1074".
        /// </summary>
        public string ToStringVariableGapPenaltyDatabase()
        {
            StringBuilder result = new StringBuilder("");
            for (int i = 0; i < geD.Length; i++)
                result.Append((int)geD[i]);
            return result.ToString();
        }
        public string ToStringVariableGapPenaltyQuery()
        {
            StringBuilder result = new StringBuilder("");
            for (int i = 0; i < geQ.Length; i++)
                result.Append((int)geQ[i]);
            return result.ToString();
        }
        /// <summary>
        /// One T or F per index 0..Length; the first and last are always F because the scan never
        /// sets them.
        /// </summary>
        public string ToStringBoundariesDatabase()
        {
            StringBuilder result = new StringBuilder("");
            for (int i = 0; i < boundaryD.Length; i++)
                if (boundaryD[i])
                    result.Append("T");
                else
                    result.Append("F");

            return result.ToString();
        }
        public string ToStringBoundariesQuery()
        {
            StringBuilder result = new StringBuilder("");
            for (int i = 0; i < boundaryQ.Length; i++)
                if (boundaryQ[i])
                    result.Append("T");
                else
                    result.Append("F");
            return result.ToString();
        }
    }
}
