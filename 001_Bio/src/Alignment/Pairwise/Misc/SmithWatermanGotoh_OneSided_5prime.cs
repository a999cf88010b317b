/*
 * Aligns two sequences from their 5' ends by reversing both and running an affine-gap dynamic
 * program whose edge cells carry ordinary gap costs instead of zero. The constructor allocates
 * copies that InitializeMatrix fills with the bases in reverse, then the fill tracks the highest
 * cell and hands it to Traceback. Traceback walks back to the matrix origin and records bases only
 * from the first diagonal step that leaves at least overlap bases past it on both reversed
 * sequences. The Start and End properties return those reversed indexes negated.
 */
using System;

using Bio;
using Bio.Seq;

namespace Bio.Alignment.Pairwise.Misc
{
    public class SmithWatermanGotoh_OneSided_5prime : SmithWatermanGotoh, IStepwiseDynamicProgramming
    {
        /// <summary>
        /// Minimum count of reversed-sequence bases that must lie past a diagonal cell before
        /// Traceback starts recording.
        /// </summary>
        private int overlap;
        bool highScoreAtBeginning = true;

        public SmithWatermanGotoh_OneSided_5prime(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix, int overlap)
        {
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;
            this.overlap = overlap;

            this.databaseSequence = databaseSequence.NewSequence();
            this.querySequence = querySequence.NewSequence();
            this.substitutionMatrix = substitutionMatrix;
            // Receives the original sequences, whose bases are appended in reverse into the copies
            // made above.
            InitializeMatrix(databaseSequence, querySequence);
        }

        /// <summary>
        /// Stays true only if no filled cell exceeded highScore's value on entry; Traceback may
        /// change highScore but never this flag.
        /// </summary>
        public bool HighScoreAtBeginningOfAlignment { get { return highScoreAtBeginning; } }

        protected void InitializeMatrix(ISequence databaseSequence2, ISequence querySequence2)
        {
            /*
             * reverse sequences for 5' alignment
             */
            for (int k = databaseSequence2.Length - 1; k >= 0; k--)
                databaseSequence.Append(databaseSequence2[k]);
            for (int k = querySequence2.Length - 1; k >= 0; k--)
                querySequence.Append(querySequence2[k]);

            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
            Dk_1 = new float[databaseSequence.Length + 1];
            Qk_1 = new float[querySequence.Length + 1];
            // initialize edge cells of matrix
            matrix[0, 0] = new MatrixPosition(0f, LastMove.Diagonal);
            Dk_1[0] = 0f;
            Qk_1[0] = 0f;
            for (int i = 1; i < matrix.GetLength(0); i++)
            {
                // Edges pay a normal affine gap: exist 10, extend 1 gives row 3 a score of -10 - 2
                // = -12, and Dk_1[3] = -22.
                float gapPenalty = 0 - penaltyGapExist - penaltyGapExtend * (i - 1);
                matrix[i, 0] = new MatrixPosition(gapPenalty, LastMove.Deletion);
                Dk_1[i] = gapPenalty - penaltyGapExist;
            }
            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                float gapPenalty = 0 - penaltyGapExist - penaltyGapExtend * (j - 1);
                matrix[0, j] = new MatrixPosition(gapPenalty, LastMove.Insertion);
                Qk_1[j] = gapPenalty - penaltyGapExist;
            }
            // calculation of matrix
            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    float similarityValue = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);

                    // No zero candidate is passed to GetMaximumPosition, so scores can fall below
                    // zero and no cell ends the path early.
                    float scoreDeletion = Math.Max(matrix[i, j - 1].score - penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    Dk_1[i] = scoreDeletion;

                    float scoreInsertion = Math.Max(matrix[i - 1, j].score - penaltyGapExist, Qk_1[j] - penaltyGapExtend);
                    Qk_1[j] = scoreInsertion;

                    matrix[i, j] = GetMaximumPosition(similarityValue, scoreDeletion, scoreInsertion);

                    // Strict comparison keeps the first best cell met in the column-by-column
                    // scan.
                    if (matrix[i, j].score > highScore)
                    {
                        highScore = matrix[i, j].score;
                        endAlignmentDatabase = i;
                        endAlignmentQuery = j;
                        // see if zero or alignment value is dominant
                        highScoreAtBeginning = false;
                    }
                }
            }
            Traceback();
        }

        protected override void Traceback()
        {
            // Calls the base parameterless InitializeMatrix only when no matrix exists yet.
            if (matrix == null)
                InitializeMatrix();

            PairwiseAlignmentBuilder pwAlignment = new PairwiseAlignmentBuilder();
            int currentI = endAlignmentDatabase, currentJ = endAlignmentQuery;
            bool free = true;
            // start trace
            while (currentI != 0 || currentJ != 0)
            {
                switch (matrix[currentI, currentJ].lastMove)
                {
                    case LastMove.Diagonal:
                        // Lengths 10 and 8 with overlap 3 need currentI at most 7 and currentJ at
                        // most 5; the first such diagonal becomes the new end and score.
                        if (free && ((databaseSequence.Length - currentI) >= overlap) && ((querySequence.Length - currentJ) >= overlap))
                        {
                            free = false;
                            endAlignmentDatabase = currentI;
                            endAlignmentQuery = currentJ;
                            highScore = matrix[currentI, currentJ].score;
                        }
                        if (!free)
                            pwAlignment.Append_3_prime(databaseSequence[currentI - 1], querySequence[currentJ - 1]);
                        currentI--;
                        currentJ--;
                        break;
                    case LastMove.Deletion:
                        int currentOldI = currentI;
                        // as long as number of match score stays the same with gap extend penalty, indicates a jump over gap
                        do
                        {
                            if (!free)
                                pwAlignment.Append_3_prime(databaseSequence[currentI - 1], '-');
                            currentI--;
                        }
                        // Stops where the score matches the old cell plus exist plus extend per
                        // further base, compared at 2 decimals. On the edge from row 3 (exist 10,
                        // extend 1) rows 2 and 1 give -11 vs -2 and -10 vs -1; row 0 gives 0 vs 0.
                        while (Math.Round(matrix[currentI, currentJ].score, 2) !=
                               Math.Round(matrix[currentOldI, currentJ].score + penaltyGapExist +
                               penaltyGapExtend * (currentOldI - currentI - 1), 2));
                        break;

                    case LastMove.Insertion:
                        int currentOldJ = currentJ;
                        do
                        {
                            if (!free)
                                pwAlignment.Append_3_prime('-', querySequence[currentJ - 1]);
                            currentJ--;
                        }
                        while (Math.Round(matrix[currentI, currentJ].score, 2) !=
                               Math.Round(matrix[currentI, currentOldJ].score + penaltyGapExist +
                               penaltyGapExtend * (currentOldJ - currentJ - 1), 2));
                        break;

                    default:
                        throw new InvalidOperationException("this should not happen");
                }
            }
            // An end at row or column 0 means nothing qualified, so the alignment stays unset.
            if (endAlignmentDatabase > 0 && endAlignmentQuery > 0)
            {
                startAlignmentDatabase = currentI + 1;
                startAlignmentQuery = currentJ + 1;
                alignment = pwAlignment.GetAlignment();
            }
        }

        /// <summary>
        /// This method is reversed so reverse coordinates so that .Start is
        /// the start on the sequence not the start of the alignment.
        /// </summary>
        public override int End_Database
        {
            get
            {
                // Start coordinate in the reversed sequence, negated; a start of 1 becomes -1.
                return -startAlignmentDatabase;
            }
        }

        /// <summary>
        /// This method is reversed so reverse coordinates so that .Start is
        /// the start on the sequence not the start of the alignment.
        /// </summary>
        public override int End_Query
        {
            get
            {
                return -startAlignmentQuery;
            }
        }

        /// <summary>
        /// This method is reversed so reverse coordinates so that .Start is
        /// the start on the sequence not the start of the alignment.
        /// </summary>
        public override int Start_Database
        {
            get
            {
                // The kept end cell's reversed index, negated; an end at row 7 gives -7.
                return -endAlignmentDatabase;
            }
        }

        /// <summary>
        /// This method is reversed so reverse coordinates so that .Start is
        /// the start on the sequence not the start of the alignment.
        /// </summary>
        public override int Start_Query
        {
            get
            {
                return -endAlignmentQuery;
            }
        }
    }
}
