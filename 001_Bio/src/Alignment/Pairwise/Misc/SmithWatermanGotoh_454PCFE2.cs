using System;
using System.Text;
using Bio;
using Bio.Seq;

namespace Bio.Alignment.Pairwise.Misc
{
    /// <summary>
    /// This class implements the 454PCFE alignment algorithm 
    /// </summary>
    public class SmithWatermanGotoh_454PCFE2 : SmithWatermanGotoh
    {
        float[] geD;
        float[] geQ;
        bool[] boundaryD;
        bool[] boundaryQ;
        /// <summary>
        /// Runs shorter than this are tapered as if they had this length, so short runs lose less
        /// of their penalty.
        /// </summary>
        float gapLength = 3f;
        /// <summary>
        /// Number of positions after a long run that still use the reduced opening cost.
        /// </summary>
        int homopolymereInfluence = 3;

        float[] Dk_1_var;
        bool[] dk_1_var_boundary;
        bool[] qk_1_var_boundary;
        float[] Qk_1_var;
        float boundaryCrossPenalty;


        protected SmithWatermanGotoh_454PCFE2()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SmithWatermanGotoh_454PCFE2 class.
        /// </summary>
        /// <param name="databaseSequence">database sequence or horizontal sequence</param>
        /// <param name="querySequence">query sequence or vertical sequence</param>
        /// <param name="substitutionMatrix">substitutionMatrix</param>
        public SmithWatermanGotoh_454PCFE2(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
        {
            // Zero-length input would leave only the edge row and column, with nothing for
            // traceback to walk.
            if (databaseSequence.Length < 1 || querySequence.Length < 1)
                throw new InvalidSequenceException("Error in Smith-Waterman-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;
            InitializeMatrix();
        }

        protected override void InitializeMatrix()
        {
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
                // Zero-score edges with LastMove.None make leading gaps free and mark where
                // traceback stops.
                matrix[i, 0] = new MatrixPosition(0, LastMove.None);
                Dk_1[i] = 0f - penaltyGapExist;
                Dk_1_var[i] = 0f;
            }
            for (int j = 0; j < matrix.GetLength(1); j++)
            {
                matrix[0, j] = new MatrixPosition(0, LastMove.None);
                Qk_1[j] = 0f - penaltyGapExist;
                Qk_1_var[j] = 0f;
            }
            // The geD/geQ and boundary arrays must exist before the first cell uses them.
            ProcessGapExistPenalty();


            // calculation of matrix
            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    // minimumGapPenalty is the position-dependent opening cost, taking the cheaper of the
                    // two sequences' values at this cell.
                    float minimumGapPenalty = Math.Min(geD[i], geQ[j]);
                    float similarityValue = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);


                    // Score deletion
                    Dk_1[i] = Max(matrix[i, j - 1].score - penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    // Passing a run boundary in the query charges the cheap gap track, so a
                    // reduced opening cannot stretch across different bases for free.
                    if (boundaryQ[j - 1])
                    {
                        Dk_1_var[i] = Dk_1_var[i] - boundaryCrossPenalty;
                    }
                    // The variable track opens at only the extend cost; minimumGapPenalty is added back
                    // below so the open costs minimumGapPenalty in total.
                    Dk_1_var[i] = Max(matrix[i, j - 1].score - penaltyGapExtend, Dk_1_var[i] - penaltyGapExtend);
                    // Adding extend and subtracting minimumGapPenalty turns the extend-only open into a
                    // minimumGapPenalty open. Exist 10, extend 1, minimumGapPenalty 4: a one-residue gap
                    // from score 20 gives 20 - 1 + 1 - 4 = 16.
                    float scoreDeletion = Math.Max(Dk_1[i], (Dk_1_var[i] + penaltyGapExtend - minimumGapPenalty));

                    // Score insertion
                    Qk_1[j] = Max(matrix[i - 1, j].score - penaltyGapExist, Qk_1[j] - penaltyGapExtend);
                    if (boundaryD[i - 1])
                    {
                        Qk_1_var[j] = Qk_1_var[j] - boundaryCrossPenalty;
                    }
                    Qk_1_var[j] = Max(matrix[i - 1, j].score - penaltyGapExtend, Qk_1_var[j] - penaltyGapExtend);
                    float scoreInsertion = Math.Max(Qk_1[j], (Qk_1_var[j] + penaltyGapExtend - minimumGapPenalty));
                    // The 0 floor makes this a local alignment: a cell never goes negative and can
                    // start fresh.
                    matrix[i, j] = GetMaximumPosition(similarityValue, scoreDeletion, scoreInsertion, 0f);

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
        /// Creates the array of the gap existence penalty
        /// for the affine space gap model.
        /// </summary>
        private void ProcessGapExistPenalty()
        {
            // see where the gap penalty boundary stop...
            float trueGapPenalty = 1.5f * penaltyGapExtend;
            // Keeps the floor above the extend cost, in case extend is zero or negative.
            trueGapPenalty = trueGapPenalty < penaltyGapExtend ? penaltyGapExtend + .1f : trueGapPenalty;
            boundaryCrossPenalty = 4 * penaltyGapExtend;
            // Caps the crossing penalty just under the spread between best and worst substitution.
            // Highest 5 and lowest -4 give a cap of 8.9.
            if (boundaryCrossPenalty >= (substitutionMatrix.HighestScore + Math.Abs(substitutionMatrix.LowestScore)))
                boundaryCrossPenalty = substitutionMatrix.HighestScore + Math.Abs(substitutionMatrix.LowestScore) - 0.1f;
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
            geD[0] = penaltyGapExist;
            geQ[0] = penaltyGapExist;
            if (databaseSequence.Length >= 1)
                geD[1] = penaltyGapExist; //overtaken  Dk_1[0] position
            if (querySequence.Length >= 1)
                geQ[1] = penaltyGapExist; //overtaken  Qk_1[0] position

            // two steps needed to allow penalty which increases with the gapLength, 
            // since in this case this a +/- 1 indiscrimination arises...

            // Processing database sequence
            int threshold = -1;
            float scoreThreshold = -1;
            // geD[k] holds the opening cost for a gap at matrix row k, which is residue k-1, hence
            // the i+2 offsets.
            for (int i = 0; i < databaseSequence.Length - 1; i++)
            {
                if (databaseSequence[i] != databaseSequence[i + 1])
                {
                    // Positions within homopolymereInfluence after a long run keep that run's
                    // reduced cost instead of the full opening cost.
                    if (threshold >= (i + 1))
                        geD[i + 2] = scoreThreshold;
                    else
                        geD[i + 2] = penaltyGapExist;


                    // Marks the last residue of a run, the point where a reduced gap starts to pay
                    // boundaryCrossPenalty.
                    boundaryD[i + 1] = true;
                }
                else
                {
                    int numberOfGaps = 1;
                    // Counts the run length from residue i, including i. For AAAC at i=0 the
                    // result is 3.
                    for (; (i + numberOfGaps) < databaseSequence.Length && databaseSequence[i] == databaseSequence[i + numberOfGaps]; numberOfGaps++) ;
                    float decreaseGap;

                    // The cost falls step by step towards trueGapPenalty across the run. Exist 10,
                    // true 1.5, run of 2: steps of 8.5/2 = 4.25, giving 5.75.
                    if (numberOfGaps < gapLength)
                        decreaseGap = (geD[i + 1] - trueGapPenalty) / (gapLength - 1);
                    else
                    {
                        decreaseGap = (geD[i + 1] - trueGapPenalty) / ((numberOfGaps) - 1);
                        threshold = i + numberOfGaps + homopolymereInfluence - 1;
                        scoreThreshold = trueGapPenalty + decreaseGap;
                    }

                    int n = 0;
                    for (; n < (numberOfGaps - 1); n++)
                    {
                        geD[i + 2 + n] = geD[i + 1 + n] - decreaseGap; // overwritting of Dk_1[] position
                    }
                    // Moves the outer loop to the run's last residue, so that its comparison with
                    // the next base sets the boundary.
                    i = i + n - 1;
                }
            }
            // Processing query sequence with same algorithm
            threshold = -1;
            scoreThreshold = -1;
            for (int i = 0; i < querySequence.Length - 1; i++)
            {
                if (querySequence[i] != querySequence[i + 1])
                {
                    if (threshold >= (i + 1))
                        geQ[i + 2] = scoreThreshold;
                    else
                        geQ[i + 2] = penaltyGapExist;

                    boundaryQ[i + 1] = true;
                }
                else
                {
                    int numberOfGaps = 1;
                    for (; (i + numberOfGaps) < querySequence.Length && querySequence[i] == querySequence[i + numberOfGaps]; numberOfGaps++) ;
                    float decreaseGap;

                    if (numberOfGaps < gapLength)
                        decreaseGap = (geQ[i + 1] - trueGapPenalty) / (gapLength - 1);
                    else
                    {
                        decreaseGap = (geQ[i + 1] - trueGapPenalty) / ((numberOfGaps) - 1);
                        threshold = i + numberOfGaps + homopolymereInfluence - 1;
                        scoreThreshold = trueGapPenalty + decreaseGap;
                    }

                    int n = 0;
                    for (; n < (numberOfGaps - 1); n++)
                    {
                        geQ[i + 2 + n] = geQ[i + 1 + n] - decreaseGap; // overwritting of Dk_1[] position
                    }
                    i = i + n - 1;
                }
            }


        }

        protected override void Traceback()
        {
            PairwiseAlignmentBuilder pwAlignment = new PairwiseAlignmentBuilder();
            int currentI = endAlignmentDatabase, currentJ = endAlignmentQuery;
            float gapPenalty = penaltyGapExist;

            // LastMove.None marks the zero edges and floored cells where this local alignment
            // begins.
            while (matrix[currentI, currentJ].lastMove != LastMove.None)
            {
                switch (matrix[currentI, currentJ].lastMove)
                {
                    case LastMove.Diagonal:
                        // Walking backwards, each pair goes onto the 5' end so the result reads
                        // forward.
                        pwAlignment.Append_5_prime(databaseSequence[currentI - 1], querySequence[currentJ - 1]);
                        currentI--;
                        currentJ--;
                        break;
                    case LastMove.Deletion:
                        int currentOldI = currentI;
                        // Uses the same minimum rule as the fill to find the opening cost that may
                        // have produced this gap.
                        gapPenalty = Math.Min(geD[currentI], geQ[currentJ]);
                        // as long as number of match score stays the same with gap extend penalty, indicates a jump over gap
                        do
                        {
                            pwAlignment.Append_5_prime(databaseSequence[currentI - 1], '-');
                            currentI--;
                            // The gap ends where the scores agree within 0.0001, using that
                            // opening cost plus the extends.
                            if (Math.Abs(Math.Round(matrix[currentI, currentJ].score, 6) -
                                         Math.Round(matrix[currentOldI, currentJ].score + gapPenalty +
                                         penaltyGapExtend * (currentOldI - currentI - 1), 6)) < .0001)
                                break;


                            // Once the opening cost is the standard one, crossing a boundary
                            // changes nothing more.
                            if (gapPenalty != penaltyGapExist)
                            {
                                if (boundaryD[currentI])
                                {
                                    // If you are crossing a boundary then immediately the gap score should jump
                                    // to the normal gap extension penalty. Hence, it has to be increased by boundary cross penalty
                                    gapPenalty = gapPenalty + boundaryCrossPenalty;
                                    // Crossing never makes the opening cost higher than the
                                    // standard exist penalty.
                                    if (gapPenalty > penaltyGapExist)
                                        gapPenalty = penaltyGapExist;
                                }
                            }
                        }
                        while (true);


                        break;
                    case LastMove.Insertion:
                        int currentOldJ = currentJ;
                        gapPenalty = Math.Min(geD[currentI], geQ[currentJ]);
                        do
                        {
                            pwAlignment.Append_5_prime('-', querySequence[currentJ - 1]);
                            currentJ--;
                            if (Math.Abs(Math.Round(matrix[currentI, currentJ].score, 6) -
                                         Math.Round(matrix[currentI, currentOldJ].score + gapPenalty +
                                         penaltyGapExtend * (currentOldJ - currentJ - 1), 6)) < .0001)
                                break;
                            if (gapPenalty != penaltyGapExist)
                            {

                                if (boundaryQ[currentJ])
                                {
                                    // If you are crossing a boundary then immediately the gap score should jump
                                    // to the normal gap extension penalty. Hence, it has to be increased by boundary cross penalty
                                    gapPenalty = gapPenalty + boundaryCrossPenalty;
                                    if (gapPenalty > penaltyGapExist)
                                        gapPenalty = penaltyGapExist;
                                }
                            }
                        }
                        while (true);
                        break;

                    default:
                        throw new InvalidOperationException("this should not happen");
                }
            }
            if (endAlignmentDatabase > 0 && endAlignmentQuery > 0)
            {
                startAlignmentDatabase = currentI + 1;
                startAlignmentQuery = currentJ + 1;
                alignment = pwAlignment.GetAlignment();
            }
        }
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
