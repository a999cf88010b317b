using System;
using Bio.Seq;

namespace Bio.Alignment.Pairwise {
    /// <summary>
    /// Global alignment with affine gap penalty
    /// </summary>
    public class NeedlemanWunschGotoh : SmithWatermanGotoh {

        /// <summary>
        /// Do global alignment
        /// </summary>
        /// <param name="databaseSequence">database sequence</param>
        /// <param name="querySequence">query sequence</param>
        /// <param name="substitutionMatrix">choosed substitution matrix protein or nucleic sequence</param>
        public NeedlemanWunschGotoh(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix) {
            // check whether the input sequences are valid
            if (databaseSequence.Length < 1 || querySequence.Length < 1)
                throw new InvalidSequenceException("Error in Needleman-Wunsch-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");
            //set gap penalty
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;
            //assign database sequence and query sequence
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;

            InitializeMatrix();
        }


        /// <summary>
        /// calculate the matrix
        /// </summary>
        protected override void InitializeMatrix() {
            //Generate Matrix (default value is 0.0), make cell for columns and rows one up, because
            //at the beginning there has to be this before the sequence starts
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];

            //create the sequence after current k -> "_1" means k+1
            Dk_1 = new float[databaseSequence.Length + 1];
            Qk_1 = new float[querySequence.Length + 1];

            //Initialize first cell
            matrix[0, 0] = new MatrixPosition(0, LastMove.Diagonal);
            Dk_1[0] = 0;
            Qk_1[0] = 0;

            //Initialize first column at first row onwards
            for (int m = 1; m < matrix.GetLength(0); m++) {
                //Initialize the first array
                float score = 0 - penaltyGapExist - (penaltyGapExtend * (m - 1));
                matrix[m, 0] = new MatrixPosition(score, LastMove.Deletion);
                // Starts the gap track so that extending the border gap costs another opening
                // penalty.
                Dk_1[m] = score - penaltyGapExist;
            }

            //Initialize 1st row from row 1 onwards
            for (int n = 1; n < matrix.GetLength(1); n++) {
                //Initialize the first row
                float score = 0 - penaltyGapExist - (penaltyGapExtend * (n - 1));
                matrix[0, n] = new MatrixPosition(score, LastMove.Insertion);
                Qk_1[n] = score - penaltyGapExist;
            }

            //Populate the matrix
            for (int j = 1; j < matrix.GetLength(1); j++) {
                for (int i = 1; i < matrix.GetLength(0); i++) {
                    //the overall calculation algorithm is: {gap length k = gap opening + gap extension (k-1)}
                    //value in diagonal is alignment score                    
                    float diagonal = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);

                    float gapInDatabase = Math.Max(matrix[i, j - 1].score - penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    Dk_1[i] = gapInDatabase;

                    float gapInQuery = Math.Max(matrix[i - 1, j].score - penaltyGapExist, Qk_1[j] - penaltyGapExtend);
                    Qk_1[j] = gapInQuery;


                    // There is no zero choice, so scores may go negative, as a global alignment
                    // requires.
                    matrix[i, j] = GetMaximumPosition(diagonal, gapInDatabase, gapInQuery);
                }
            }
            //Perform traceback
            Traceback();
        }

        /// <summary>
        /// This function executes the traceback procedure
        /// </summary>
        protected override void Traceback() {
            // Rebuilds the matrix if it is missing, although the constructor always fills it
            // first.
            if (matrix == null) InitializeMatrix();
            PairwiseAlignmentBuilder alignmentBuilder = new PairwiseAlignmentBuilder();
            int i = databaseSequence.Length;
            int j = querySequence.Length;
            // A global traceback always runs from the full-length corner back to [0,0].
            while (i != 0 || j != 0) {
                switch (matrix[i, j].lastMove) {
                    case LastMove.Diagonal:
                        alignmentBuilder.Append_5_prime(databaseSequence[i - 1], querySequence[j - 1]);
                        i--; j--;
                        break;
                    case LastMove.Deletion:
                        int ipos = i;
                        do {
                            alignmentBuilder.Append_5_prime(databaseSequence[i - 1], '-');
                            i--;
                        } while (Math.Round(matrix[i, j].score, 3) != Math.Round(matrix[ipos, j].score + penaltyGapExist + (penaltyGapExtend * ((ipos - i) - 1)), 3));
                        break;
                    case LastMove.Insertion:
                        int jpos = j;
                        do {
                            alignmentBuilder.Append_5_prime('-', querySequence[j - 1]);
                            j--;
                        } while (Math.Round(matrix[i, j].score, 2) != Math.Round(matrix[i, jpos].score + penaltyGapExist + (penaltyGapExtend * ((jpos - j) - 1)), 2));
                        break;
                    default:
                        throw new InvalidOperationException("this should not happen");
                }
            }
            // After the loop i and j are both 0, so the alignment always starts at position 1.
            startAlignmentDatabase = i + 1;
            startAlignmentQuery = j + 1;
            endAlignmentDatabase = databaseSequence.Length;
            endAlignmentQuery = querySequence.Length;
            highScore = matrix[endAlignmentDatabase, endAlignmentQuery].score;
            alignment = alignmentBuilder.GetAlignment();
        }
    }
}
