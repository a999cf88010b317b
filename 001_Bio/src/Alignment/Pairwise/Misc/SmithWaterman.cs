using System;
using System.Text;
using Bio.Seq;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Pairwise.Misc
{
    #region SmithWaterman
    /// <summary>
    /// Original Smith Waterman with static gap penalty.
    /// Does not prefer legt-align
    /// </summary>
    public class SmithWaterman : SmithWaterman_Base
    {
        /// <summary>
        /// Default constructor with database sequence, query sequence and substitution matrix
        /// </summary>
        /// <param name="databaseSequence">database sequence</param>
        /// <param name="querySequence">query sequence</param>
        /// <param name="substitutionMatrix">substitution matrix with penalties for gap existence and extension</param>
        public SmithWaterman(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
            : base(databaseSequence, querySequence, substitutionMatrix)
        {
            // Filling the matrix also runs the traceback, so the alignment is complete once the
            // constructor returns.
            InitializeMatrix();
        }

        /// <summary>
        /// Initializes Matrix using static gap existence and gap extension penalties
        /// </summary>
        protected override void InitializeMatrix()
        {
            // initialisation
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
            // Row 0 and column 0 score 0, so a local alignment may begin at any position of either
            // sequence at no cost.
            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                matrix[i, 0] = new MatrixPosition(0, new Position(0, 0));
            }
            for (int i = 0; i < matrix.GetLength(1); i++)
            {
                matrix[0, i] = new MatrixPosition(0, new Position(0, 0));
            }


            // Columns are filled left to right and each column top to bottom, so every cell to the
            // left, above and on the diagonal is final before it is read.
            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    #region initialisation
                    // Scores of 0 with Position(0,0) mean no gap origin was found; a gap score
                    // must exceed 0 to be kept.
                    Position continueVertical = new Position(0, 0);
                    Position continueHorizontal = new Position(0, 0);
                    float continueVertical_score = 0;
                    float continueHorizontal_score = 0;
                    #endregion

                    // calc score for continuing diagonal
                    float diag_score = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);

                    // INSERTION-> continue horizontal
                    for (int k = j - 1; k >= 0; k--)
                    {
                        // An origin is tried only if a one-column gap from it already beats the
                        // diagonal score; longer gaps from it can still end below diag_score.
                        // Every earlier cell of the row is scanned, so each cell costs O(i + j).
                        if (matrix[i, k].score > diag_score + penaltyGapExist)
                        {
                            // A gap of j - k columns costs one opening plus one extension per
                            // further column, e.g. score 30 at k = j - 3 with open 10 and extend 1
                            // gives 30 - 10 - 2 = 18.
                            float tmp_score = (matrix[i, k].score - penaltyGapExist - (penaltyGapExtend * ((j - k) - 1)));
                            // The scan runs from the nearest column outward and only a strictly
                            // higher score replaces the kept one, so ties keep the shortest gap.
                            if (tmp_score > continueHorizontal_score)
                            {
                                continueHorizontal_score = tmp_score;
                                continueHorizontal = new Position(i, k);
                            }
                        }
                    }

                    // DELETION-> continue vertical
                    for (int k = i - 1; k >= 0; k--)
                    {
                        if (matrix[k, j].score > diag_score + penaltyGapExist)
                        {
                            float tmp_score = (matrix[k, j].score - penaltyGapExist - (penaltyGapExtend * ((i - k) - 1)));
                            if (tmp_score > continueVertical_score)
                            {
                                continueVertical_score = tmp_score;
                                continueVertical = new Position(k, j);
                            }
                        }
                    }

                    // The trailing 0 is passed as a further candidate beside the diagonal and both
                    // gap scores.
                    matrix[i, j] = GetMaximumPosition(diag_score, new Position(i - 1, j - 1), continueHorizontal_score, continueHorizontal, continueVertical_score, continueVertical, 0);

                    // calculate highest score and remember position in matrix
                    if (matrix[i, j].score > highScore)
                    {
                        // Strict comparison keeps the first cell reaching the maximum in fill
                        // order: lowest query index, then lowest database index.
                        highScore = matrix[i, j].score;
                        
                        endAlignmentDatabase = i;
                        endAlignmentQuery = j;
                    }
                }
            }

            // Traceback starts at the stored end cell, so it must follow the fill.
            Traceback();
        }
    }
    #endregion

    #region SmithWaterman_454
    /// <summary>
    /// Gap existence pently depends on number of continuing consecutive nucleotides
    /// 
    /// Example: A - C A C A C T A - G A C A C C A
    ///          _ - _ _ _ _ _ | - G _ _ _ _ _ _ _
    ///          
    /// </summary>
    public class SmithWaterman_454 : SmithWaterman_Base
    {
        #region attributes
        /// <summary>
        /// contains gap existence values for the i-th sequence character of the database sequence
        /// </summary>
        private float[] geD;
        /// <summary>
        /// contains gap existence values for the j-th sequence character of the query sequence
        /// </summary>
        private float[] geQ;
        /// <summary>
        /// contains boolean values indicating the last position of a number of consecutive equal nuleotides
        /// </summary>
        private bool[] boundaryD;
        /// <summary>
        /// contains boolean values indicating the last position of a number of consecutive equal nuleotides
        /// </summary>
        private bool[] boundaryQ;
        /// <summary>
        /// sets the length of continuing gap existence penalty, meaning if number of consecutive nucleotides is smaller than gapLength the
        /// gap existence penalty is set to default, extend penalty stays unaffected.
        /// </summary>
        private float gapLength = 6;
        #endregion
        /// <summary>
        /// Default constructor with database sequence, query sequence and substitution matrix
        /// </summary>
        /// <param name="databaseSequence">database sequence</param>
        /// <param name="querySequence">query sequence</param>
        /// <param name="substitutionMatrix">substitution matrix with penalties for gap existence and extension</param>
        public SmithWaterman_454(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
            : base(databaseSequence, querySequence, substitutionMatrix)
        {
            // As in SmithWaterman, construction fills the matrix and runs the traceback.
            InitializeMatrix();
        }

        /// <summary>
        /// Initializes Matrix using variable gap existence penalty depending on number of consecutive equal nucleotides
        /// </summary>
        protected override void InitializeMatrix()
        {
            // initialisation
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
            // init gap existence penalty
            ProcessGapExistPenalty();

            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                matrix[i, 0] = new MatrixPosition(0, new Position(0, 0));
            }
            for (int i = 0; i < matrix.GetLength(1); i++)
            {
                matrix[0, i] = new MatrixPosition(0, new Position(0, 0));
            }


            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    #region initialisation
                    // A gap here opens at the cheaper of the two run-reduced costs; the scans
                    // below may raise it to the full penaltyGapExist.
                    float gapExist = Math.Min(geD[i], geQ[j]);
                    Position continueVertical = new Position(0, 0);
                    Position continueHorizontal = new Position(0, 0);
                    #endregion

                    // calc score for continuing diagonal
                    float diag_score = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);

                    #region INSERTION-> continue horizontal
                    float continueHorizontal_score = 0;

                    // set to true once a boundary of consecutive equal nucleotides is passed
                    bool ifFound = false;

                    // Unlike SmithWaterman, an origin qualifies as soon as its own score beats
                    // diag_score, with no opening cost in the test. boundaryQ[k] marks query
                    // character k - 1 as the last of its run; once one is passed walking left,
                    // this and all farther origins pay the full opening cost. A boundary is only
                    // seen at columns that pass the score test.
                    for (int k = j - 1; k >= 0; k--)
                    {

                        // option 1: the previous matrix-entry in row i is greater than diagonal_score
                        if (matrix[i, k].score > diag_score)
                        {
                            // option 1.1:
                            if (boundaryQ[k])
                                ifFound = true;

                            // option 1.2:
                            if (ifFound == true)
                                gapExist = penaltyGapExist;

                            // Same affine cost as SmithWaterman, but the opening part is the
                            // run-reduced value until a boundary has been crossed.
                            float tmp_score = (matrix[i, k].score - gapExist - (penaltyGapExtend * ((j - k) - 1)));

                            if (tmp_score > continueHorizontal_score)
                            {
                                continueHorizontal_score = tmp_score;
                                continueHorizontal = new Position(i, k);
                            }
                        }
                        // option 2: a cell with score 0 ends the search
                        else if (matrix[i, k].score == 0)
                        {
                            // Reached only when the cell scores 0 and diag_score is at least 0;
                            // origins beyond that cell are never tried.
                            break;
                        }
                    }
                    #endregion

                    #region DELETION-> continue vertical
                    // The horizontal scan may have raised gapExist to penaltyGapExist, so the
                    // vertical scan starts again from the run-reduced value.
                    gapExist = Math.Min(geD[i], geQ[j]);
                    float continueVertical_score = 0;

                    // set to true once a boundary of consecutive equal nucleotides is passed
                    ifFound = false;

                    // Mirror of the horizontal scan along column j, with boundaryD marking the
                    // last database character of a run.
                    for (int k = i - 1; k >= 0; k--)
                    {
                        // option 1: the previous matrix-entry in column j is greater than diagonal_score
                        if (matrix[k, j].score > diag_score)
                        {
                            // option 1.1:
                            if (boundaryD[k])
                                ifFound = true;

                            // option 1.2:
                            if (ifFound == true)
                                gapExist = penaltyGapExist;

                            float tmp_score = (matrix[k, j].score - gapExist - (penaltyGapExtend * ((i - k) - 1)));
                            if (tmp_score > continueVertical_score)
                            {
                                continueVertical_score = tmp_score;
                                continueVertical = new Position(k, j);
                            }
                        }
                        // option 2: a cell with score 0 ends the search
                        else if (matrix[k, j].score == 0)
                        {
                            break;
                        }
                    }
                    #endregion


                    matrix[i, j] = GetMaximumPosition(diag_score, new Position(i - 1, j - 1), continueHorizontal_score, continueHorizontal, continueVertical_score, continueVertical, 0);

                    // calculate highest score and remember position in matrix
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
        /// calculates gap existence penalties for database and query sequence and stores it in geD[] and geQ[]
        /// </summary>
        private void ProcessGapExistPenalty()
        {
            // Arrays are indexed like matrix rows and columns: geD[r] and boundaryD[r] belong to
            // database character r - 1, and index 0 to the empty prefix. The first character of
            // every run pays penaltyGapExist and each later one pays less than its predecessor.
            // Example with open 10, extend 1 and "GAAAC": geD = 10, 10, 10, 8.5, 7, 10, and
            // boundaryD is true at 1 and 4.
            geD = new float[this.databaseSequence.Length + 1];
            geQ = new float[this.querySequence.Length + 1];
            boundaryD = new bool[this.databaseSequence.Length + 1];
            boundaryQ = new bool[this.querySequence.Length + 1];
            for (int i = 0; i < boundaryD.Length; i++)
            {
                boundaryD[i] = false;
            }
            for (int i = 0; i < boundaryQ.Length; i++)
            {
                boundaryQ[i] = false;
            }

            // Per-character decrease for runs shorter than gapLength, e.g. (10 - 1) / 6 = 1.5.
            float step = (penaltyGapExist - penaltyGapExtend) / gapLength;

            // Index 0 and the first character start no run continuation, so they pay the full
            // opening cost; an empty sequence has only geD[0].
            geD[0] = penaltyGapExist;
            geQ[0] = penaltyGapExist;

            if (this.databaseSequence.Length >= 1)
                geD[1] = penaltyGapExist;

            if (this.querySequence.Length >= 1)
                geQ[1] = penaltyGapExist;

            // Stops one short of the end because each step compares a character with its
            // successor.
            for (int i = 0; i < databaseSequence.Length - 1; i++)
            {
                if (this.databaseSequence[i] != this.databaseSequence[i + 1])
                {
                    // Character i + 1 starts a new run at full cost, and character i is marked as
                    // the last of its run.
                    geD[i + 2] = penaltyGapExist;
                    boundaryD[i + 1] = true;
                }
                else
                {
                    int j = 1;
                    // j becomes the length of the run starting at i, at least 2 here.
                    while (i + j < this.databaseSequence.Length && this.databaseSequence[i] == this.databaseSequence[i + j])
                    {
                        j++;
                    }

                    float penalty;
                    // Short runs lose step per character; longer runs spread open - extend over
                    // their length, so the last of j characters costs open - (j - 1) * (open -
                    // extend) / j, e.g. 2 for a run of 9 with open 10 and extend 1. Either way the
                    // cost stays above penaltyGapExtend when penaltyGapExist exceeds it.
                    if (j < gapLength)
                    {
                        penalty = step;
                    }
                    else
                    {
                        penalty = (this.penaltyGapExist - this.penaltyGapExtend) / j;
                    }

                    int k = 0;
                    while (k < j - 1)
                    {
                        // Each character of the run takes its predecessor's value minus penalty,
                        // starting from the run's first character.
                        geD[i + 2 + k] = geD[i + 1 + k] - penalty;
                        k = k + 1;
                    }
                    // With the loop increment this moves i to the run's last character, so the
                    // next comparison sets its boundary. k = j - 1 is at least 1, so i never moves
                    // backward.
                    i = i + k - 1;
                }
            }

            for (int i = 0; i < this.querySequence.Length - 1; i++)
            {
                if (this.querySequence[i] != this.querySequence[i + 1])
                {
                    geQ[i + 2] = penaltyGapExist;
                    boundaryQ[i + 1] = true;
                }
                else
                {
                    int j = 1;
                    while (i + j < this.querySequence.Length && this.querySequence[i] == this.querySequence[i + j])
                    {
                        j++;
                    }

                    float penalty;
                    if (j < gapLength)
                    {
                        penalty = step;
                    }
                    else
                    {
                        penalty = (this.penaltyGapExist - this.penaltyGapExtend) / j;
                    }

                    int k = 0;
                    while (k < j - 1)
                    {
                        geQ[i + 2 + k] = geQ[i + 1 + k] - penalty;
                        k = k + 1;
                    }
                    i = i + k - 1;
                }
            }
        }
        #region toString
        /// <summary>
        /// returns gap existence values for database sequence
        /// </summary>
        /// <returns>gap existence values for database sequence as string</returns>
        public string ToStringVariableGapPenaltyDatabase()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < this.geD.Length; i++)
            {
                // The cast truncates, so 8.5 prints as 8, and entries run together without
                // separator, e.g. the "GAAAC" values give "1010108710".
                sb.Append((int)geD[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// returns gap existence values for query sequence
        /// </summary>
        /// <returns>gap existence values for query sequence as string</returns>
        public string ToStringVariableGapPenaltyQuery()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < geQ.Length; i++)
            {
                sb.Append((int)geQ[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// returns boundaries of continuing nucleotides (in boolean) of database sequence
        /// </summary>
        /// <returns>boundaries of continuing nucleotides (in boolean) of database sequence as string</returns>
        public string ToStringBoundariesDatabase()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < this.boundaryD.Length; i++)
            {
                // One letter per slot; slot 0 is always F.
                sb.Append(boundaryD[i] ? "T" : "F");
            }

            return sb.ToString();
        }

        /// <summary>
        /// returns boundaries of continuing nucleotides (in boolean) of query sequence
        /// </summary>
        /// <returns>boundaries of continuing nucleotides (in boolean) of query sequence as string</returns>
        public string ToStringBoundariesQuery()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < this.boundaryQ.Length; i++)
            {
                sb.Append(boundaryQ[i] ? "T" : "F");
            }

            return sb.ToString();
        }

        #endregion
    }
    #endregion

    #region SmithWaterman_454_Test
    /// <summary>
    /// tests the ending of gapElongation penalty
    /// eg.g
    ///        AAAACCCCC-GGGGGGGGG
    ///        AAAAC----CGGGGGGGGG
    /// instead of this optimization
    /// 
    /// Gap existence pently depends on number of continuing consecutive nucleotides
    /// 
    /// Example: A - C A C A C T A - G A C A C C A
    ///          _ - _ _ _ _ _ | - G _ _ _ _ _ _ _
    ///          
    /// </summary>
    public class SmithWaterman_454_Test : SmithWaterman_Base
    {
        #region attributes
        /// <summary>
        /// contains gap existence values for the i-th sequence character of the database sequence
        /// </summary>
        private float[] geD;
        /// <summary>
        /// contains gap existence values for the j-th sequence character of the query sequence
        /// </summary>
        private float[] geQ;
        /// <summary>
        /// contains boolean values indicating the last position of a number of consecutive equal nuleotides
        /// </summary>
        private bool[] boundaryD;
        /// <summary>
        /// contains boolean values indicating the last position of a number of consecutive equal nuleotides
        /// </summary>
        private bool[] boundaryQ;
        /// <summary>
        /// sets the length of continuing gap existence penalty, meaning if number of consecutive nucleotides is smaller than gapLength the
        /// gap existence penalty is set to default, extend penalty stays unaffected.
        /// </summary>
        private float gapLength = 6;
        #endregion
        /// <summary>
        /// Default constructor with database sequence, query sequence and substitution matrix
        /// </summary>
        /// <param name="databaseSequence">database sequence</param>
        /// <param name="querySequence">query sequence</param>
        /// <param name="substitutionMatrix">substitution matrix with penalties for gap existence and extension</param>
        public SmithWaterman_454_Test(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
            : base(databaseSequence, querySequence, substitutionMatrix)
        {
            // Same fill and traceback as SmithWaterman_454; only the run boundaries differ.
            InitializeMatrix();
        }

        /// <summary>
        /// Initializes Matrix using variable gap existence penalty depending on number of consecutive equal nucleotides
        /// </summary>
        protected override void InitializeMatrix()
        {
            // initialisation
            matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
            // init gap existence penalty
            ProcessGapExistPenalty();

            for (int i = 0; i < matrix.GetLength(0); i++)
            {
                matrix[i, 0] = new MatrixPosition(0, new Position(0, 0));
            }
            for (int i = 0; i < matrix.GetLength(1); i++)
            {
                matrix[0, i] = new MatrixPosition(0, new Position(0, 0));
            }


            for (int j = 1; j < matrix.GetLength(1); j++)
            {
                for (int i = 1; i < matrix.GetLength(0); i++)
                {
                    #region initialisation
                    float gapExist = Math.Min(geD[i], geQ[j]);
                    Position continueVertical = new Position(0, 0);
                    Position continueHorizontal = new Position(0, 0);
                    #endregion

                    // calc score for continuing diagonal
                    float diag_score = matrix[i - 1, j - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i - 1], querySequence[j - 1]);

                    #region INSERTION-> continue horizontal
                    float continueHorizontal_score = 0;

                    // set to true once a boundary of consecutive equal nucleotides is passed
                    bool ifFound = false;

                    for (int k = j - 1; k >= 0; k--) {

                        // option 1: the previous matrix-entry in row i is greater than diagonal_score
                        if (matrix[i, k].score > diag_score) {
                            // option 1.1:
                            if (boundaryQ[k])
                                ifFound = true;
                            
                            // option 1.2:
                            if (ifFound == true)
                                gapExist = penaltyGapExist;

                            float tmp_score = (matrix[i, k].score - gapExist - (penaltyGapExtend * ((j - k) - 1)));

                            if (tmp_score > continueHorizontal_score) {
                                continueHorizontal_score = tmp_score;
                                continueHorizontal = new Position(i, k);
                            }
                        }
                        // option 2: a cell with score 0 ends the search
                        else if (matrix[i, k].score == 0) {
                            break;
                        }
                    } 
                    #endregion

                    #region DELETION-> continue vertical
                    gapExist = Math.Min(geD[i], geQ[j]);
                    float continueVertical_score = 0;

                    // set to true once a boundary of consecutive equal nucleotides is passed
                    ifFound = false;

                    for (int k = i - 1; k >= 0; k--)
                    {
                        // option 1: the previous matrix-entry in column j is greater than diagonal_score
                        if (matrix[k, j].score > diag_score)
                        {
                            // option 1.1:
                            if (boundaryD[k])
                                ifFound = true;

                            // option 1.2:
                            if (ifFound == true)
                                gapExist = penaltyGapExist;
                            
                            float tmp_score = (matrix[k, j].score - gapExist - (penaltyGapExtend * ((i - k) - 1)));
                            if (tmp_score > continueVertical_score)
                            {
                                continueVertical_score = tmp_score;
                                continueVertical = new Position(k, j);
                            }
                        }
                        // option 2: a cell with score 0 ends the search
                        else if (matrix[k, j].score == 0)
                        {
                            break;
                        }
                    } 
                    #endregion


                    matrix[i, j] = GetMaximumPosition(diag_score, new Position(i - 1, j - 1), continueHorizontal_score, continueHorizontal, continueVertical_score, continueVertical, 0);

                    // calculate highest score and remember position in matrix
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
        /// calculates gap existence penalties for database and query sequence and stores it in geD[] and geQ[]
        /// </summary>
        private void ProcessGapExistPenalty()
        {
            geD = new float[this.databaseSequence.Length + 1];
            geQ = new float[this.querySequence.Length + 1];
            boundaryD = new bool[this.databaseSequence.Length + 1];
            boundaryQ = new bool[this.querySequence.Length + 1];
            for (int i = 0; i < boundaryD.Length; i++)
            {
                boundaryD[i] = false;
            }
            for (int i = 0; i < boundaryQ.Length; i++)
            {
                boundaryQ[i] = false;
            }

            float step = (penaltyGapExist - penaltyGapExtend) / gapLength;

            geD[0] = penaltyGapExist;
            geQ[0] = penaltyGapExist;

            if (this.databaseSequence.Length >= 1)
                geD[1] = penaltyGapExist;

            if (this.querySequence.Length >= 1)
                geQ[1] = penaltyGapExist;

            // Holds the index of the last character of a run of five or more; -2 matches no i,
            // since i starts at 0.
            int boundaryByExtendCalc = -2;
            for (int i = 0; i < databaseSequence.Length - 1; i++)
            {
                // case 1: no continuing nucleotides
                if (this.databaseSequence[i] != this.databaseSequence[i + 1])
                {
                    geD[i + 2] = penaltyGapExist;
                    // The end of a run longer than four is not marked, so a gap scan can cross it
                    // without reverting to the full opening cost. For "AAAAAC" the run ends at i =
                    // 4 and boundaryD[5] stays false.
                    if (i != boundaryByExtendCalc)
                        boundaryD[i + 1] = true;
                }
                // case 2: continuing nucleotides
                else
                {
                    int j = 1;
                    while (i + j < this.databaseSequence.Length && this.databaseSequence[i] == this.databaseSequence[i + j])
                    {
                        j++;
                    }

                    float penalty;
                    if (j < gapLength)
                    {
                        penalty = step;
                    }
                    else
                    {
                        penalty = (this.penaltyGapExist - this.penaltyGapExtend) / j;
                    }

                    int k = 0;
                    while (k < j - 1)
                    {
                        geD[i + 2 + k] = geD[i + 1 + k] - penalty;
                        k = k + 1;
                    }

                    // This threshold is separate from gapLength, which only chooses between step
                    // and the length-scaled reduction.
                    if (j > 4)
                        boundaryByExtendCalc = i + j - 1;

                    i = i + k - 1;
                }
            }

            // Reset so a value left from the database pass cannot suppress a query boundary.
            boundaryByExtendCalc = -2;
            for (int i = 0; i < this.querySequence.Length - 1; i++)
            {
                 // case 1: no continuing nucleotides
                if (this.querySequence[i] != this.querySequence[i + 1])
                {
                    geQ[i + 2] = penaltyGapExist;
                    if (i != boundaryByExtendCalc)
                        boundaryQ[i + 1] = true;
                }
                // case 2: continuing nucleotides
                else
                {
                    int j = 1;
                    while (i + j < this.querySequence.Length && this.querySequence[i] == this.querySequence[i + j])
                    {
                        j++;
                    }

                    float penalty;
                    if (j < gapLength)
                    {
                        penalty = step;
                    }
                    else
                    {
                        penalty = (this.penaltyGapExist - this.penaltyGapExtend) / j;
                    }

                    int k = 0;
                    while (k < j - 1)
                    {
                        geQ[i + 2 + k] = geQ[i + 1 + k] - penalty;
                        k = k + 1;
                    }

                    if (j > 4)
                        boundaryByExtendCalc = i + j - 1;
                    
                    i = i + k - 1;
                }
            }
        }

        #region toString
        /// <summary>
        /// returns gap existence values for database sequence
        /// </summary>
        /// <returns>gap existence values for database sequence as string</returns>
        public string ToStringVariableGapPenaltyDatabase()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < this.geD.Length; i++)
            {
                sb.Append((int)geD[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// returns gap existence values for query sequence
        /// </summary>
        /// <returns>gap existence values for query sequence as string</returns>
        public string ToStringVariableGapPenaltyQuery()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < geQ.Length; i++)
            {
                sb.Append((int)geQ[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// returns boundaries of continuing nucleotides (in boolean) of database sequence
        /// </summary>
        /// <returns>boundaries of continuing nucleotides (in boolean) of database sequence as string</returns>
        public string ToStringBoundariesDatabase()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < this.boundaryD.Length; i++)
            {
                sb.Append(boundaryD[i] ? "T" : "F");
            }

            return sb.ToString();
        }

        /// <summary>
        /// returns boundaries of continuing nucleotides (in boolean) of query sequence
        /// </summary>
        /// <returns>boundaries of continuing nucleotides (in boolean) of query sequence as string</returns>
        public string ToStringBoundariesQuery()
        {
            StringBuilder sb = new StringBuilder("");

            for (int i = 0; i < this.boundaryQ.Length; i++)
            {
                sb.Append(boundaryQ[i] ? "T" : "F");
            }

            return sb.ToString();
        }

        #endregion
    }
    #endregion
}
