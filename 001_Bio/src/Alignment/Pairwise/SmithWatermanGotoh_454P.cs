using System;
using System.Text;
using Bio.Seq;
/****************************************************************************
 *                              Class for 454 Pyrosequencing-specific implementation of 
 *                              Smith Waterman Gotoh
 *
 *                              Pyrosequencing Specific
 * 
 *                     Implements version of Smith Waterman without penalizing transgression of  
 *                     boundaries between different homopolymers while applying a "relative gap 
 *                     penalty" which is the larger the larger a homopolymer is, that is given 
 *                     a penalized gap within/adjacent to such a homopolymer this gap is concluded 
 *                     to arise from unterminated growth and the gap penalty is scaled with the 
 *                     homopolymer length reflecting the relative time a spot spends being 
 *                     (potentially) unterminated.
 *********************************************************************/

namespace Bio.Alignment.Pairwise {
    /// <summary>
    /// Local alignment scored forward from the start of both sequences; a gap costs less inside a
    /// run of one base and pays boundaryCrossPenalty each time it crosses from one run into
    /// another.
    /// </summary>
    public class SmithWatermanGotoh_454P : SmithWatermanGotoh {

        //dynamic gap penalty for database and query sequence. a gap leads to penalty depending on surrounding nucleotides
        private float[] geD;
        private float[] geQ;
        //indicator whether there is a homolpolymer boundary at position i in database (true) i in query (false)
        private bool[] boundaryD;
        private bool[] boundaryQ;
        //variable to store the value of Dk_1 without boundaries, i.e. the gap penalty is adjusted but there is no boundary penalty
        //this causes Dk_1 to converge into D'k_1 if no boundary is crossed
        private float[] Dk_1_var;
        //indicates whether there was a boundary
        private bool[] dk_1_var_boundary;
        private bool[] qk_1_var_boundary;
        //the same for query boundaries
        private float[] Qk_1_var;
        //this is the penalty that transgressing a homopolymere boundary leads to (comparable to gap opening - reasonable value: gapexistpenalty + gapextendpenalty)
        private float boundaryCrossPenalty;


        //to avoid numeric instabilities the gaps within pyrograms (zero nucleotide incorporations) may be penalized with score * gapLength
        private float gapLength = 3;

        protected SmithWatermanGotoh_454P() {
            //Do nothing
        }

        /// <summary>
        /// Computes the whole matrix and the traceback in the constructor, so the alignment is
        /// ready as soon as the object exists. The boundary penalty defaults to twice the gap
        /// extend penalty.
        /// </summary>
        public SmithWatermanGotoh_454P(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix) {
            // check whether the input sequences are valid
            if (databaseSequence.Length < 1 || querySequence.Length < 1)
                throw new InvalidSequenceException("Error in Smith-Waterman-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");

            //set gap penalties
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;

            //assign a value for the homopolymere boundary crossing penalty
            this.boundaryCrossPenalty = 2 * this.penaltyGapExtend;

            //assign database sequence and query sequence, substitution matrix
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;

            //run initialization, i.e. run the Smith-waterman algorithm
            InitializeMatrix();
        }
        /// <summary>
        /// Same as the three-argument constructor, but the caller sets the penalty for crossing a
        /// run boundary.
        /// </summary>
        public SmithWatermanGotoh_454P(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix, float homopolymereTransgressionPenalty) {
            // check whether the input sequences are valid
            if (databaseSequence.Length < 1 || querySequence.Length < 1)
                throw new InvalidSequenceException("Error in Smith-Waterman-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");

            //set gap penalties
            this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
            this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;

            //assign database sequence and query sequence, substitution matrix
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;

            //assign a value for the homopolymere boundary crossing penalty
            this.boundaryCrossPenalty = homopolymereTransgressionPenalty;

            //run initialization, i.e. run the Smith-waterman algorithm
            InitializeMatrix();
        }
        /// <summary>
        /// Fills the matrix from top left to bottom right. Row 0 and column 0 stay at score 0 with
        /// LastMove.None, which is where the traceback stops.
        /// </summary>
        protected override void InitializeMatrix() {
            //first initialize a matrix with dimensions sequencedatabase X sequencequery
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];

            //Create Dk_1
            Dk_1 = new float[databaseSequence.Length + 1];
            Dk_1_var = new float[databaseSequence.Length + 1];
            dk_1_var_boundary = new bool[databaseSequence.Length + 1];

            //Create Qk_1
            qk_1_var_boundary = new bool[querySequence.Length + 1];
            Qk_1 = new float[querySequence.Length + 1];
            Qk_1_var = new float[querySequence.Length + 1];

            //initialize the matrix borders
            for (int m = 0; m < matrix.GetLength(0); m++) {
                matrix[m, 0] = new MatrixPosition(0, LastMove.None);
                // The first gap step subtracts penaltyGapExist again, so an unopened gap starts
                // two opening penalties below zero and cannot win by accident.
                Dk_1[m] = 0 - penaltyGapExist;
                // The variable-gap track starts at 0 because its first step is charged as an
                // extension, and the real opening cost minimumGapPenalty is added back in later.
                Dk_1_var[m] = 0;
            }

            for (int n = 0; n < matrix.GetLength(1); n++) {
                matrix[0, n] = new MatrixPosition(0, LastMove.None);
                Qk_1[n] = 0 - penaltyGapExist;
                Qk_1_var[n] = 0;
            }

            //process gap penalty information, i.e. find out where gaps may occur and assign a non-uniform gap penalty
            this.ProcessGapExistPenalty();

            //process the sequence databases
            for (int j = 1; j < matrix.GetLength(1); j++) {
                for (int i = 1; i < matrix.GetLength(0); i++) {

                    // The position-dependent opening cost for this cell is the lower of the two
                    // sequences' values, so a gap gets the cheaper of the two run-based penalties.
                    float minimumGapPenalty = System.Math.Min(geD[i], geQ[j]);

                    float currentDiagonal = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);

                    //process database borders
                    Dk_1[i] = Max(matrix[i, j - 1].score - penaltyGapExist, Dk_1[i] - penaltyGapExtend);
                    // This track is charged only extensions plus a boundary penalty for each query
                    // run boundary crossed. It is used only after swapping one extension for
                    // minimumGapPenalty.
                    Dk_1_var[i] = Max(matrix[i, j - 1].score - penaltyGapExtend, Dk_1_var[i] - penaltyGapExtend);
                    if (this.boundaryQ[j - 1])
                        Dk_1_var[i] -= boundaryCrossPenalty;

                    // Example: if opening is 10, extension is 1 and minimumGapPenalty is 6, the variable
                    // track costs 1 - 1 + 6 = 6 where the fixed track costs 10.
                    float currentGapInDatabase = System.Math.Max(Dk_1[i], Dk_1_var[i] + penaltyGapExtend - minimumGapPenalty);

                    //process query borders
                    Qk_1[j] = Max(matrix[i - 1, j].score - penaltyGapExist, Qk_1[j] - penaltyGapExtend);
                    Qk_1_var[j] = Max(matrix[i - 1, j].score - penaltyGapExtend, Qk_1_var[j] - penaltyGapExtend);
                    if (this.boundaryD[i - 1])
                        Qk_1_var[j] -= boundaryCrossPenalty;

                    float currentGapInQuery = System.Math.Max(Qk_1[j], Qk_1_var[j] + penaltyGapExtend - minimumGapPenalty);


                    // The zero choice is what makes this a local alignment: no cell score goes
                    // below 0.
                    matrix[i, j] = GetMaximumPosition(currentDiagonal, currentGapInDatabase, currentGapInQuery, 0);

                    //Keep track of max
                    if (matrix[i, j].score > highScore) {
                        highScore = matrix[i, j].score;
                        //endAlignmentDatabase is db[i - 1], a convenient notation here is because I immediately adjust back
                        endAlignmentDatabase = i;
                        //endAlignmentQuery is qs[j - 1]
                        endAlignmentQuery = j;
                    }
                }
            }

            // The traceback rebuilds gap lengths from geD, geQ and the boundaries, so it must run
            // after both the fill and ProcessGapExistPenalty.
            Traceback();
        }

        /// <summary>
        /// This function calculates the varying gap penalties depending on the character in the database sequence
        /// and the character in the query sequence
        /// </summary>
        private void ProcessGapExistPenalty() {
            //Determine how much the gap penalty can be decreased
            //it is proposed that this is incIndel - (abs(highest-score) + abs(lowest score) - 0.1)
            float penaltyGapreductionwithoutboundariy = System.Math.Abs(this.substitutionMatrix.HighestScore) + System.Math.Abs(this.substitutionMatrix.LowestScore) - 0.1f;
            // Example: opening 10, highest score 5, lowest score -4 gives a reduction of 8.9 and a
            // floor of 1.1.
            float penaltyGapLowestvalue = penaltyGapExist - penaltyGapreductionwithoutboundariy;

            //assure that penaltyGapLowestValue is not below gapextendpenalty, if the substitution penalties are too strong
            penaltyGapLowestvalue = penaltyGapLowestvalue < penaltyGapExtend ? penaltyGapExtend + 0.1f : penaltyGapLowestvalue;

            geD = new float[databaseSequence.Length + 1];
            geQ = new float[querySequence.Length + 1];
            this.boundaryD = new bool[databaseSequence.Length + 1];
            this.boundaryQ = new bool[querySequence.Length + 1];

            //processing the database sequence
            //initialize the gap penalties following the database sequence to zero
            //and initialize all database boundaries to false
            for (int i = 0; i < this.boundaryD.Length; i++) {
                this.boundaryD[i] = false;
            }

            //initialize all query boundaries to false
            for (int j = 0; j < this.boundaryQ.Length; j++) {
                this.boundaryQ[j] = false;
            }

            //initialize start and end of gap penalty vectors
            geD[0] = penaltyGapExist;
            geQ[0] = penaltyGapExist;

            // Both sequences have length of at least 1, checked in the constructor, so index 1
            // always exists.
            if (databaseSequence.Length >= 1)
                geD[1] = penaltyGapExist;

            if (querySequence.Length >= 1)
                geQ[1] = penaltyGapExist;

            //iterate databaseSequence & assign the penalties
            //the loop starts at index one due to 0 having the beginning of the sequence (mimicing an assymetric first nt)
            //and ends at databaseSequence.Length - 1 -> normal sequence ends (due to mimicing an assymetric end nt)
            for(int i = 0; i < databaseSequence.Length - 1; i++) {

                //when the database sequence does not change the normal gap penalty is used
                if (databaseSequence[i] != databaseSequence[i + 1]) {

                    //assign a normal gap penalty, no variation required
                    geD[i + 2] = penaltyGapExist;
                    // Marks that base i + 1 starts a new run; gaps that cross here pay
                    // boundaryCrossPenalty.
                    this.boundaryD[i + 1] = true;
                }
                //if a lower or higher gap penalty is required between two nts, vary
                else {
                    //first determine, how many nts are the same
                    //check that j does not exceed bounds
                    int j = 1;
                    // j ends as the length of the run that starts at i. It is at least 2 here
                    // because base i + 1 equals base i.
                    for (; i + j < databaseSequence.Length && databaseSequence[i] == databaseSequence[i + j]; j++);

                    //calculate a normal step in the linear gradual variation of the gap penalty
                    float stepsize = (penaltyGapExist - penaltyGapLowestvalue) / (j - 1);

                    //assign a variation of the penalty (marginal change in array only, let alignment initialization run
                    int k = 0;
                    for (; k < j - 1; k++) {
                        // Each step builds on the previous entry, so these writes must happen in
                        // increasing order.
                        geD[i + 2 + k] = geD[i + 1 + k] - stepsize;
                    }

                    //skip next iterations and start at the end of the equal database characters
                    i = i + k - 1;
                }
            }

            
            //processing the query sequence
            //iterate querySequence & assign the penalties
            //the loop starts at index one due to 0 having the beginning of the sequence (mimicing an assymetric first nt)
            //and ends at querySequence.Length - 1 -> normal sequence ends (due to mimicing an assymetric end nt)
            for (int i = 0; i < querySequence.Length - 1; i++) {

                //when the query sequence does not change the normal gap penalty is used
                if (querySequence[i] != querySequence[i + 1]) {

                    //assign a normal gap penalty, no variation required
                    geQ[i + 2] = penaltyGapExist;
                    this.boundaryQ[i + 1] = true;
                }
                //if a lower or higher gap penalty is required between two nts, vary
                else {
                    //first determine, how many nts are the same
                    //check that j does not exceed bounds
                    int j = 1;
                    while (i + j < querySequence.Length && querySequence[i] == querySequence[i + j]) j++;

                    //calculate a normal step in the linear gradual variation of the gap penalty
                    float stepsize = (penaltyGapExist - penaltyGapLowestvalue) / (j - 1);

                    //assign a variation of the penalty (marginal change in array only, let alignment initialization run
                    int k = 0;
                    for (; k < j - 1; k++) {
                        // Mirrors the database loop for the query, with identical indexing.
                        geQ[i + 2 + k] = geQ[i + 1 + k] - stepsize;
                    }

                    //skip next iterations and start at the end of the equal query characters
                    i = i + k - 1;
                }
            }
        }

        /// <summary>
        /// This function executes the traceback procedure
        /// </summary>
        protected override void Traceback() {
            //initialize an alignmentbuilder class
            PairwiseAlignmentBuilder alignmentBuilder = new PairwiseAlignmentBuilder();

            //assign the maxalignment values as start
            int i = endAlignmentDatabase, j = endAlignmentQuery;

            //Now I'll do the traceback
            float gap = penaltyGapExist;
            // Walks back from the highest-scoring cell until it reaches a cell marked
            // LastMove.None, that is, a local start or a border.
            while (matrix[i, j].lastMove != LastMove.None) {
                switch (matrix[i, j].lastMove) {
                    case LastMove.Diagonal:
                        alignmentBuilder.Append_5_prime(databaseSequence[i - 1], querySequence[j - 1]);
                        i--; j--;
                        break;
                    case LastMove.Deletion:
                        //store the index of the position in database sequence at begin of a gap
                        int ipos = i;
                        //determine the gap penalty to be used in this deletion - minimum of adjacent gets the benefit of the doubt
                        gap = System.Math.Min(geD[i], geQ[j]);
                        //iterate the database sequence and always assign a character by the query sequence being a gap
                        do {
                            alignmentBuilder.Append_5_prime(databaseSequence[i - 1], '-');

                            //determine whether a boundary is crossed by this gap
                            if (gap != this.penaltyGapExist && this.boundaryD[i - 1]) {
                                gap += this.boundaryCrossPenalty;
                                gap = gap > this.penaltyGapExist ? this.penaltyGapExist : gap;
                            }
                            i--;
                        } while ((Math.Abs(Math.Round(matrix[i, j].score, 6) - Math.Round(matrix[ipos, j].score + gap + (penaltyGapExtend * ((ipos - i) - 1)), 6)) > 0.0001));
                        break;
                    case LastMove.Insertion:
                        //store the index of the position in matrix at begining of gap
                        int jpos = j;
                        //determine the gap penalty to be used in this deletion - use the minimum of adjacent chars
                        gap = System.Math.Min(geD[i], geQ[j]);
                        //iterate the query sequence and always assign a character by the database sequence being a gap
                        do {
                            alignmentBuilder.Append_5_prime('-', querySequence[j - 1]);
                            //determine whether a boundary is crossed by this gap
                            if (gap != this.penaltyGapExist && this.boundaryQ[j - 1]) {
                                gap += this.boundaryCrossPenalty;
                                gap = gap > this.penaltyGapExist ? this.penaltyGapExist : gap;
                            }
                            j--;
                            //Sometimes alignmentBuilder returns alignment that's off by .000001, because actual score is .999999999
                            //and in the calculation is .1111110, so I have to round the scores to avoid this problem.
                            //if this problem exists for some reason in the Traceback procedure, the function messes up
                        } while ((Math.Abs(Math.Round(matrix[i, j].score, 6) - Math.Round(matrix[i, jpos].score + gap + (penaltyGapExtend * ((jpos - j) - 1)), 6)) > 0.0001));
                        break;
                    default:
                        throw new InvalidOperationException("this should not happen");
                }
            }
            // When no positive cell was found, the end indices stay at 0 and no alignment is
            // assigned.
            if (endAlignmentDatabase > 0 && endAlignmentQuery > 0) {
                //Assign start
                startAlignmentDatabase = i + 1;
                startAlignmentQuery = j + 1;

                alignment = alignmentBuilder.GetAlignment();
            }
        }


        /// <summary>
        /// Casting to int drops the fraction, so fractional penalties show only their whole part,
        /// with no separators between entries.
        /// </summary>
        public string ToStringVariableGapPenaltyDatabase() {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < this.geD.Length; i++)
                sb.Append((int)this.geD[i]);
            return sb.ToString();
        }
        public string ToStringVariableGapPenaltyQuery() {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < this.geQ.Length; i++)
                sb.Append((int)this.geQ[i]);
            return sb.ToString();
        }
        public string ToStringBoundariesDatabase() {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < this.boundaryD.Length; i++)
                sb.Append(this.boundaryD[i] ? "T" : "F");
            return sb.ToString();
        }
        public string ToStringBoundariesQuery() {
            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < this.boundaryQ.Length; i++)
                sb.Append(this.boundaryQ[i] ? "T" : "F");
            return sb.ToString();
        }
    }
}
