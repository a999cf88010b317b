/*
 * Runs a local Smith-Waterman-Gotoh alignment during construction in forward order, filling from
 * the first cell and tracing back from the best one. Gap opening costs vary by position.
 * ProcessGapExistPenalty marks where neighbouring bases differ and lowers the opening cost
 * linearly along each run of one repeated base, and for three positions after it. InitializeMatrix
 * uses these costs in a second gap track beside the plain affine one. Traceback rebuilds each gap
 * with the same costs to find where it ends, and because matrix index k stands for base k-1, it
 * reports 1-based coordinates.
 */
using Bio.Seq;
using System;
using System.Text;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Pairwise.Misc
{
	public class SmithWatermanGotoh_454PCFE : SmithWatermanGotoh
	{
		#region Fields
        /// <summary>
        /// Per-position gap opening cost in matrix coordinates, where index k belongs to base k-1.
        /// Indices 0 and 1 hold the full opening penalty.
        /// </summary>
        float[] geD = null;
		float[] geQ = null;
		/// <summary>
		/// True at index k when base k differs from base k-1.
		/// </summary>
		bool[] boundaryD = null;
        bool[] boundaryQ = null;

		/// <summary>
		/// Variable-cost gap tracks. They are opened and extended at the extend cost and charged
		/// boundaryCrossPenalty at a base change. The position-specific opening cost is applied
		/// only when a track is compared with the plain one.
		/// </summary>
		float[] Dk_1_var = null;
		bool[] dk_1_var_boundary = null;
		bool[] qk_1_var_boundary = null;
		float[] Qk_1_var = null;

		/// <summary>
		/// Extra cost for a variable-cost gap that crosses a base change, capped at the matrix's
		/// score span.
		/// </summary>
		float boundaryCrossPenalty;

		float gapLength = 3; //linear bewteen 0 until this length: then constant
		/// <summary>
		/// Number of matrix positions after a run whose boundary steps get that run's reduced cost.
		/// </summary>
		int homopolymereInfluence = 3; //how many positions will be influenced by a change in the homopolymere region. gaplength.

		#endregion
		#region Constructor

		/// <summary>
		/// Constructor.
		/// Initializes required properties databaseSequence, querySequence and substitutionMatrix
		/// </summary>		
		protected SmithWatermanGotoh_454PCFE() { }

		/// <summary>
		/// Overrided constructor.
		/// </summary>
		/// <param name="databaseSequence">database sequence</param>
		/// <param name="querySequence">query sequence</param>
        /// <param name="substitutionMatrix">substitution matrix</param>
		public SmithWatermanGotoh_454PCFE(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
		{
			// Each sequence needs at least one base.
			if (databaseSequence.Length < 1 || querySequence.Length < 1)
            {
                throw new InvalidSequenceException("Error in Smith-Waterman-Gotoh dynamic programming. Length of database sequence or query sequence has to be at least 1 bp");
            }

			// The penalties and sequences must be set before InitializeMatrix, which performs the
			// whole alignment including the traceback.
			this.penaltyGapExist = substitutionMatrix.GapExistPenalty;
			this.penaltyGapExtend = substitutionMatrix.GapExtendPenalty;

            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;           
			InitializeMatrix();
        }
		#endregion constructors
		
		protected override void InitializeMatrix()
		{	
			// Row 0 and column 0 form the empty-prefix border. Every border cell scores 0 with no
			// move, which is where the traceback stops.
			matrix = new MatrixPosition[databaseSequence.Length + 1, querySequence.Length + 1];
			Dk_1 = new float [ databaseSequence.Length + 1 ];
			Dk_1_var = new float[databaseSequence.Length + 1];
			dk_1_var_boundary = new bool[databaseSequence.Length + 1];
			qk_1_var_boundary = new bool[querySequence.Length + 1];
			Qk_1 = new float [ querySequence.Length + 1 ];
			Qk_1_var = new float[querySequence.Length + 1];
            int i, j; 
			
			for (i = 0; i < matrix.GetLength(0); i++)
			{
				matrix[i, 0] = new MatrixPosition(0, LastMove.None);			
				Dk_1[i] = 0 - penaltyGapExist;
				Dk_1_var[i] = 0;
			}

			for (j = 0; j < matrix.GetLength(1); j++)
			{
				matrix[0, j] = new MatrixPosition(0, LastMove.None);
				Qk_1[j] = 0 - penaltyGapExist;
				Qk_1_var[j] = 0;
			}

			ProcessGapExistPenalty();

			// Populate the matrix
			for (int j_var = 1; j_var < matrix.GetLength(1); j_var++)
			{
				for (int i_var = 1; i_var < matrix.GetLength(0); i_var++)
				{
					// The cheaper of the two position costs opens any gap at this cell.
					float minimumGapPenalty = Math.Min(geD[i_var], geQ[j_var]);

					#region Find Normal Variables
					// Cells hold the best score of an alignment that ends here, so the diagonal
					// step reads the cell above and to the left, and matrix index k reads base
					// k-1.
					float diagonal = matrix[i_var - 1, j_var - 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i_var - 1], querySequence[j_var - 1]);

					//This is a key formula in the M-N version, however I think it's wring
					Dk_1[i_var] = Max(matrix[i_var, j_var - 1].score - penaltyGapExist,
							   				Dk_1[i_var] - penaltyGapExtend);

					// Here the boundary charge comes after the update, so it applies to whichever
					// value won, including a gap freshly opened at a boundary.
					Dk_1_var[i_var] = Max(matrix[i_var, j_var - 1].score - penaltyGapExtend,
								Dk_1_var[i_var] - penaltyGapExtend);

					//Crossing boundaries
					if (boundaryQ[j_var - 1] == true)
						Dk_1_var[i_var] = Dk_1_var[i_var] - boundaryCrossPenalty;

					// Adding the extend cost back and subtracting the position cost swaps in the
					// position-specific opening. Example: a carried value of -2 with extend 2 and
					// cost 5.3 gives -5.3.
					float deletion = Math.Max(Dk_1[i_var], Dk_1_var[i_var] + penaltyGapExtend - minimumGapPenalty);

					//This is a key formula in the M-N version, however I think it's wring
					Qk_1[j_var] = Max(matrix[i_var - 1, j_var].score - penaltyGapExist,
										Qk_1[j_var] - penaltyGapExtend);

					Qk_1_var[j_var] = Max(matrix[i_var - 1, j_var].score - penaltyGapExtend,
									Qk_1_var[j_var] - penaltyGapExtend); 

					//Crossing boundaries
					if (boundaryD[i_var - 1] == true)
						Qk_1_var[j_var] = Qk_1_var[j_var] - boundaryCrossPenalty;

					float insertion = Math.Max(Qk_1[j_var], Qk_1_var[j_var] + penaltyGapExtend - minimumGapPenalty);               
					#endregion Find Normal Variables

					// The 0 option lets any cell start fresh, which makes the alignment local. The
					// returned move is what Traceback follows.
					matrix[i_var, j_var] = GetMaximumPosition(diagonal, deletion, insertion, 0);

					// The strict comparison keeps the first best cell reached. Because both loops
					// run upwards, ties go to the smallest query index and then the smallest
					// database index.
					if (matrix[i_var, j_var].score > highScore)
					{
						highScore = matrix[i_var, j_var].score;
						endAlignmentDatabase = i_var;
						endAlignmentQuery = j_var;
					}
				}
			}
			Traceback();
		}
        
		private void ProcessGapExistPenalty()
		{
			float geBase;
			
            // Score span minus 0.1. Example: scores from -4 to 5 give 8.9.
            float scoreRange = (Math.Abs(substitutionMatrix.HighestScore) +
                            Math.Abs(substitutionMatrix.LowestScore)) - 0.1f;
            
            //Due to the SW structure, geE and geQ have to be less than the penaltyGapExist
			geBase = penaltyGapExist - scoreRange;

			// we want it to be at least something
			geBase = geBase < penaltyGapExtend ? penaltyGapExtend + 0.1f: geBase;
			// Example: gap exist 10, extend 2 and a span of 8.9 give geBase 1.1, which is raised
			// to 2.1 above, and a crossing penalty of 3.
			boundaryCrossPenalty = 1.5f * penaltyGapExtend;
            if (boundaryCrossPenalty >= scoreRange)
            {
                boundaryCrossPenalty = scoreRange;
            }
			
			geD = new float[this.databaseSequence.Length + 1];
			geQ = new float[this.querySequence.Length + 1];

			boundaryD = new bool[this.databaseSequence.Length + 1];
			boundaryQ = new bool[this.querySequence.Length + 1];

			int i;
			for (i = 0; i < boundaryD.Length; i++)
				boundaryD[i] = false;
			for (i = 0; i < boundaryQ.Length; i++)
				boundaryQ[i] = false;

			// The border and the first base keep the full opening cost. Every later index is set
			// by the scan before it is read.
			geD[0] = penaltyGapExist;
			geQ[0] = penaltyGapExist;

			if (this.databaseSequence.Length >= 1)
				geD[1] = penaltyGapExist;

			if (this.querySequence.Length >= 1)
				geQ[1] = penaltyGapExist;

			int influenceEndingIndex = -1;
			float fillBaseTemp = -1;

			int dbSequenceLength = this.databaseSequence.Length - 1;
			// Compares bases i and i+1. A boundary sets the cost at matrix index i+2, which is
			// base i+1.
			for (i = 0; i < dbSequenceLength; i++)
			{
				if (this.databaseSequence[i] != this.databaseSequence[i + 1])
				{
					// Inside the reach of the last long run, boundary steps get that run's
					// fillBaseTemp.
					if (influenceEndingIndex >= i + 1) //in influence
					{
						geD[i + 2] = fillBaseTemp;
					}
					else
					{
						geD[i + 2] = penaltyGapExist;
					}
					boundaryD[i + 1] = true;
					continue;
				}

				int homopolymereCounter = 1;

				// Counts the run that starts at base i.
				while ((i + homopolymereCounter < this.databaseSequence.Length) &&
							(databaseSequence[i] == databaseSequence[i + homopolymereCounter]))
				{
					homopolymereCounter++;
				}
				float gaussianA; //y = Gaussian*x + base
				// Each run descends linearly from the cost at its first base to geBase at its
				// last. Example: a run of 4 starting at 10 with geBase 4 gives 10, 8, 6 and 4. No
				// minimum run length applies here, so a run of 2 drops straight to geBase.
				gaussianA = (geD[i + 1] - geBase) / (homopolymereCounter - 1);
				// Reaches matrix indices up to three past the run's last base.
				influenceEndingIndex = i + homopolymereCounter + homopolymereInfluence - 1;
				fillBaseTemp = geBase + gaussianA;


				int j;
				for (j = 0; j < homopolymereCounter - 1; j++)
				{
					geD[i + 2 + j] = geD[i + 1 + j] - gaussianA;
				}
				// With the loop's increment, i lands on the run's last base, whose comparison with
				// the next base sets the boundary.
				i = i + j - 1;
			}//int i



			influenceEndingIndex = -1;
			fillBaseTemp = -1;
			int queSequenceLength = this.querySequence.Length - 1;
			// The same pass, applied to the query.
			for (i = 0; i < queSequenceLength; i++)
			{
				if (this.querySequence[i] != this.querySequence[i + 1])
				{
					if (influenceEndingIndex >= i + 1)
					{
						geQ[i + 2] = fillBaseTemp;
					}
					else
					{
						geQ[i + 2] = penaltyGapExist;
					}
					boundaryQ[i + 1] = true;
					continue;
				}

				int homopolymereCounter = 1;
				
				while ((i + homopolymereCounter < this.querySequence.Length) &&
							(querySequence[i] == querySequence[i + homopolymereCounter]))
				{
					homopolymereCounter++;
				}
				float gaussianA; //y = Gaussian*x + base
				gaussianA = (geQ[i + 1] - geBase) / (homopolymereCounter - 1);
					influenceEndingIndex = i + homopolymereCounter + homopolymereInfluence - 1;
					fillBaseTemp = geBase + gaussianA;

				int j;
				for (j = 0; j < homopolymereCounter - 1; j++)
				{
					geQ[i + 2 + j] = geQ[i + 1 + j] - gaussianA;
				}
				i = i + j - 1;
			}//int i

		}

		protected override void Traceback()
		{
		   PairwiseAlignmentBuilder paBuilder = new PairwiseAlignmentBuilder();
           // Walks from the best cell towards the border, prepending columns so that the alignment
           // ends up in forward order.
           int baseDatabaseSequencePos = endAlignmentDatabase;
           int baseQuerySequencePos = endAlignmentQuery;
		   float penalty = penaltyGapExist;

		   while (matrix[baseDatabaseSequencePos, baseQuerySequencePos].lastMove != LastMove.None)
		   {
			   switch (matrix[baseDatabaseSequencePos, baseQuerySequencePos].lastMove)
			   {
				   case LastMove.Diagonal:
					   paBuilder.Append_5_prime(databaseSequence[baseDatabaseSequencePos - 1],
								 querySequence[baseQuerySequencePos - 1]);


					   baseDatabaseSequencePos--;
					   baseQuerySequencePos--;
					   break;
				   case LastMove.Deletion:
					   int oldDeletionSeqPos = baseDatabaseSequencePos;

					   // A gap starts at the cheaper position cost, the same one the fill used at
					   // this cell.
					   penalty = Math.Min(geD[baseDatabaseSequencePos], geQ[baseQuerySequencePos]);
					//Making sure a gap is not deleted:
					   do
					   {
						   // Each pass prepends one gap column. Outside runs, it adds
						   // boundaryCrossPenalty, capped at the full penalty, when the base
						   // consumed lies at a boundary.
						   paBuilder.Append_5_prime(databaseSequence[baseDatabaseSequencePos - 1], '-');
					//crossing boundaries not inside a box
						   if (penalty != penaltyGapExist) //Only need if we are not in a homopolymere region
						   {
							   if (boundaryD[baseDatabaseSequencePos - 1] == true)

							   {
								   penalty = penalty + boundaryCrossPenalty;
								   if (penalty > penaltyGapExist)
									   penalty = penaltyGapExist;
							   }
						   }//end crossing boundaries

						   // The loop ends at the first cell whose score equals the gap cell's
						   // score plus a gap's cost for the steps taken, within 0.0001 after
						   // rounding to 6 decimals.
						   baseDatabaseSequencePos--;

						   //End check
					   } while (Math.Abs(Math.Round(matrix[baseDatabaseSequencePos, baseQuerySequencePos].score, 6) -
								 Math.Round(matrix[oldDeletionSeqPos, baseQuerySequencePos].score + penalty +
												penaltyGapExtend * (oldDeletionSeqPos - baseDatabaseSequencePos - 1)
										, 6)) > 0.0001); //Make sure we removed the previous gap

					   break;
				   case LastMove.Insertion:
					   int oldInsertionSeqPos = baseQuerySequencePos;

					   // The same walk along the query.
					   penalty = Math.Min(geD[baseDatabaseSequencePos], geQ[baseQuerySequencePos]);
					//Making sure a gap is not inserted:
					   do
					   {
						   paBuilder.Append_5_prime('-', querySequence[baseQuerySequencePos - 1]);
					//crossing boundaries not inside a box
						   if (penalty != penaltyGapExist) //Only need if we are not in a homopolymere region
						   {
							   if (boundaryQ[baseQuerySequencePos - 1] == true)
							   {
								   penalty = penalty + boundaryCrossPenalty;
								   if (penalty > penaltyGapExist)
									   penalty = penaltyGapExist;
							   }
						   }//end crossing boundaries


						   baseQuerySequencePos--;

						   //End check
					   } while (Math.Abs(Math.Round(matrix[baseDatabaseSequencePos, baseQuerySequencePos].score, 6) -
								 Math.Round(matrix[baseDatabaseSequencePos, oldInsertionSeqPos].score + penalty +
												penaltyGapExtend * (oldInsertionSeqPos - baseQuerySequencePos - 1)
										, 6)) > 0.0001); //Make sure we removed the previous gap

					   break;
				   default:
					   throw new InvalidOperationException("this should not happen");
			   }
		   }
		   // Any cell found by the fill has both indices at least 1. The start becomes the first
		   // base used in 1-based terms. Example: stopping at cell 4 means the alignment starts at
		   // base 5.
		   if (endAlignmentDatabase > 0 && endAlignmentQuery > 0)
		   {
			   startAlignmentDatabase = baseDatabaseSequencePos + 1;
			   startAlignmentQuery = baseQuerySequencePos + 1;
			   alignment = paBuilder.GetAlignment();
		   }
		}

		/// <summary>
		/// Truncates each cost to an int and concatenates the values without separators.
		/// </summary>
		public string ToStringVariableGapPenaltyDatabase()
		{
			StringBuilder result = new StringBuilder("");
			for (int i = 0; i < geD.Length; i++)
			{
				result.Append((int)geD[i]);
			}
			return result.ToString();
		}
		public string ToStringVariableGapPenaltyQuery()
		{
			StringBuilder result = new StringBuilder("");
			for (int j = 0; j < geQ.Length; j++)
			{
				result.Append((int)geQ[j]);
			}
			return result.ToString();
		}
		
		/// <summary>
		/// Writes one T or F per index.
		/// </summary>
		public string ToStringBoundariesDatabase()
		{
			StringBuilder result = new StringBuilder("");
			for (int i = 0; i < boundaryD.Length; i++)
			{
				result.Append(boundaryD[i] == true ? "T" : "F");
			}
			return result.ToString();
		}
		public string ToStringBoundariesQuery()
		{
			StringBuilder result = new StringBuilder("");
			for (int j = 0; j < boundaryQ.Length; j++)
			{
				result.Append(boundaryQ[j] == true ? "T" : "F");
			}
			return result.ToString();
		}
    }
}
