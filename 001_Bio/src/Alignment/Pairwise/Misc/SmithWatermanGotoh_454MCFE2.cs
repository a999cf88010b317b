/*
 * Runs a local Smith-Waterman-Gotoh alignment during construction, filling the score matrix
 * backwards from the last cell and then tracing forward. Gap opening costs vary by position.
 * ProcessGapExistPenalty marks where neighbouring bases differ and lowers the opening cost
 * linearly along runs of one repeated base, and for a few positions beside long runs.
 * InitializeMatrix uses these costs in a second gap track beside the plain affine one. Traceback
 * rebuilds each gap with the same costs to find where the gap ends, and leaves 1-based start and
 * end coordinates.
 */
using Bio.Seq;
using System;
using System.Text;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Pairwise.Misc
{
	public class SmithWatermanGotoh_454MCFE2 : SmithWatermanGotoh
	{
		#region Fields
        /// <summary>
        /// Per-position gap opening cost, where index i belongs to base i. Index Length and the
        /// last base keep the full opening penalty.
        /// </summary>
        float[] geD = null;
		float[] geQ = null;
		/// <summary>
		/// True at index b when base b differs from base b-1.
		/// </summary>
		bool[] boundaryD = null;
        bool[] boundaryQ = null;

		/// <summary>
		/// Variable-cost gap tracks. They are opened at the extend cost and extended at the extend
		/// cost, and they are charged boundaryCrossPenalty at a base change. The position-specific
		/// opening cost is applied only when a track is compared with the plain one.
		/// </summary>
		float[] Dk_1_var = null;
		bool[] dk_1_var_boundary = null;
		bool[] qk_1_var_boundary = null;
		float[] Qk_1_var = null;

		/// <summary>
		/// Extra cost for a variable-cost gap that crosses a base change, capped below the matrix's
		/// score span.
		/// </summary>
		float boundaryCrossPenalty;

		/// <summary>
		/// Runs shorter than this get a slope that does not reach geBase, while longer runs descend
		/// all the way to it.
		/// </summary>
		float gapLength = 3; //linear bewteen 0 until this length: then constant
		/// <summary>
		/// Number of positions left of a long run whose boundary steps get that run's reduced cost.
		/// </summary>
		int homopolymereInfluence = 3; //how many positions will be influenced by a change in the homopolymere region. gaplength.

		#endregion
		#region Constructor

		/// <summary>
		/// Constructor.
		/// Initializes required properties databaseSequence, querySequence and substitutionMatrix
		/// </summary>		
		protected SmithWatermanGotoh_454MCFE2() { }

		/// <summary>
		/// Overrided constructor.
		/// </summary>
		/// <param name="databaseSequence">database sequence</param>
		/// <param name="querySequence">query sequence</param>
        /// <param name="substitutionMatrix">substitution matrix</param>
		public SmithWatermanGotoh_454MCFE2(ISequence databaseSequence, ISequence querySequence, SubstitutionMatrix substitutionMatrix)
		{
			// Each sequence needs at least one base, because the fill starts reading at position
			// Length - 1.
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
			// Index Length in either dimension is the empty-suffix border. Every border cell
			// scores 0 with no move, which is where the forward traceback stops.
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
				matrix[i, querySequence.Length] = new MatrixPosition(0, LastMove.None);			
				// Plain gap tracks start one opening penalty below zero, and variable tracks start
				// at zero.
				Dk_1[i] = 0 - penaltyGapExist;
				Dk_1_var[i] = 0;
			}

			for (j = 0; j < matrix.GetLength(1); j++)
			{
				matrix[databaseSequence.Length, j] = new MatrixPosition(0, LastMove.None);
				Qk_1[j] = 0 - penaltyGapExist;
				Qk_1_var[j] = 0;
			}

			// geD, geQ and the boundary arrays must exist before the fill reads them.
			ProcessGapExistPenalty();

			// Populate the matrix
			for (int j_var = querySequence.Length - 1; j_var >= 0; j_var--)
			{
				for (int i_var = databaseSequence.Length - 1; i_var >= 0; i_var--)
				{
					// The cheaper of the two position costs is the opening cost for any gap at
					// this cell. Example: geD 10 and geQ 5.3 give 5.3.
					float minimumGapPenalty = Math.Min(geD[i_var], geQ[j_var]);

					#region Find Normal Variables
					// Cells hold the best score of an alignment that starts here, so the diagonal
					// step reads the cell below and to the right.
					float diagonal = matrix[i_var + 1, j_var + 1].score + substitutionMatrix.GetSimilarityValue(databaseSequence[i_var], querySequence[j_var]);

					//This is a key formula in the M-N version, however I think it's wring
					Dk_1[i_var] = Max(matrix[i_var, j_var + 1].score - penaltyGapExist,
							   				Dk_1[i_var] - penaltyGapExtend);

					//Crossing boundaries
					if (boundaryQ[j_var + 1] == true)
						Dk_1_var[i_var] = Dk_1_var[i_var] - boundaryCrossPenalty;

					// The boundary charge is taken from the carried value before this update. It
					// therefore affects only a gap extended across a boundary, not one freshly
					// opened here.
					Dk_1_var[i_var] = Max(matrix[i_var, j_var + 1].score - penaltyGapExtend,
								Dk_1_var[i_var] - penaltyGapExtend);

					// The track was opened at the extend cost, so adding that back and subtracting
					// the position cost swaps in the position-specific opening. Example: a carried
					// value of -2 with extend 2 and position cost 5.3 gives -5.3.
					float deletion = Math.Max(Dk_1[i_var], Dk_1_var[i_var] + penaltyGapExtend - minimumGapPenalty);

					//This is a key formula in the M-N version, however I think it's wring
					Qk_1[j_var] = Max(matrix[i_var + 1, j_var].score - penaltyGapExist,
										Qk_1[j_var] - penaltyGapExtend);

					//Crossing boundaries
					if (boundaryD[i_var + 1] == true)
						Qk_1_var[j_var] = Qk_1_var[j_var] - boundaryCrossPenalty;

					Qk_1_var[j_var] = Max(matrix[i_var + 1, j_var].score - penaltyGapExtend,
									Qk_1_var[j_var] - penaltyGapExtend); 

					float insertion = Math.Max(Qk_1[j_var], Qk_1_var[j_var] + penaltyGapExtend - minimumGapPenalty);               
					#endregion Find Normal Variables

					// The 0 option lets any cell start fresh, which makes the alignment local. The
					// returned move is what Traceback follows.
					matrix[i_var, j_var] = GetMaximumPosition(diagonal, deletion, insertion, 0);

					// The strict comparison keeps the first best cell reached. Because both loops
					// run downwards, ties go to the largest query index and then the largest
					// database index.
					if (matrix[i_var, j_var].score > highScore)
					{
						highScore = matrix[i_var, j_var].score;
						startAlignmentDatabase = i_var;
						startAlignmentQuery = j_var;
					}
				}
			}
			Traceback();
		}
        
		private void ProcessGapExistPenalty()
		{
			float geBase;
			// Lowest cost a run can descend to: 1.5 times the extend penalty, or extend + 0.1 when
			// that product is smaller. Example: extend 2 gives 3.
			geBase = 1.5f * penaltyGapExtend;
			geBase = geBase < penaltyGapExtend ? penaltyGapExtend + 0.1f: geBase;
            // Example: extend 2 gives 8. For matrix scores from -4 to 5 the cap is 8.9, so 8
            // stays, whereas extend 3 would give 12 and be cut to 8.9.
            boundaryCrossPenalty = 4 * penaltyGapExtend;
            if (boundaryCrossPenalty >= (substitutionMatrix.HighestScore + Math.Abs(substitutionMatrix.LowestScore)))
            {
                boundaryCrossPenalty = (substitutionMatrix.HighestScore + 
                    Math.Abs(substitutionMatrix.LowestScore)) - 0.1f;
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

			geD[this.databaseSequence.Length] = penaltyGapExist;
			geQ[this.querySequence.Length] = penaltyGapExist;

			if (this.databaseSequence.Length >= 1)
				geD[this.databaseSequence.Length - 1] = penaltyGapExist;

			if (this.querySequence.Length >= 1)
				geQ[this.querySequence.Length - 1] = penaltyGapExist;

			int influenceEndingIndex = this.databaseSequence.Length + 1;
			float fillBaseTemp = -1;
			int b;


			// Scans from right to left and handles each run from its rightmost base. geD[b] was
			// already set by the step one position further right.
			for (b = this.databaseSequence.Length - 1; b > 0; b--)
			{
				if (this.databaseSequence[b] != this.databaseSequence[b - 1])
				{
					// Positions down to influenceEndingIndex, left of a long run, get that run's
					// fillBaseTemp instead of the full penalty.
					if (b - 1 >= influenceEndingIndex)
					{
						geD[b - 1] = fillBaseTemp;
					}
					else
					{
						geD[b - 1] = penaltyGapExist;
					}
					boundaryD[b] = true;
					continue;
				}

				int homopolymereCounter = 1;

				// Counts the run that ends at b by moving left while the bases stay equal.
				while ((b - homopolymereCounter >= 0) && (databaseSequence[b] == databaseSequence[b - homopolymereCounter]))
				{
					homopolymereCounter++;
				}


				float gaussianA; //y = Gaussian*x + base
				// A run of 2 uses the slope meant for a run of gapLength, so it descends only
				// halfway. Example: geD[b] 10 and geBase 3 give a slope of 3.5 and geD[b-1] 6.5.
				if (homopolymereCounter < gapLength)
				{	
					gaussianA = (geD[b] - geBase) / (gapLength - 1);
				}
				else
				{	
					// Longer runs fall linearly to exactly geBase at their left end. Example: a
					// run of 4 with geD[b] 10 and geBase 3 gives 10, 7.67, 5.33 and 3.
					gaussianA = (geD[b] - geBase) / (homopolymereCounter - 1);
					// Covers the three positions left of the run's leftmost base.
					influenceEndingIndex = b - homopolymereCounter - homopolymereInfluence + 1;
					fillBaseTemp = geBase + gaussianA;
				}

				int c=0;
				for (c = 0; c < homopolymereCounter - 1; c++)
				{
					geD[b - 1 - c] = geD[b - c] - gaussianA;
				}
				// Together with the loop's decrement, this lands b on the run's leftmost base. Its
				// comparison with the base before it then sets the boundary.
				b = b - c + 1;

			}//int b


			influenceEndingIndex = this.querySequence.Length + 1;
			fillBaseTemp = -1;
			int a;


			// The same pass, applied to the query.
			for (a = this.querySequence.Length - 1; a > 0; a--)
			{
				if (this.querySequence[a] != this.querySequence[a - 1])
				{
					if (a - 1 >= influenceEndingIndex)
					{
						geQ[a - 1] = fillBaseTemp;
					}
					else
					{
						geQ[a - 1] = penaltyGapExist;
					}
					boundaryQ[a] = true;
					continue;
				}

				int homopolymereCounter = 1;
				
				while ((a - homopolymereCounter >= 0) && 
							(querySequence[a] == querySequence[a - homopolymereCounter]))
				{
					homopolymereCounter++;
				}

				float gaussianA; //y = Gaussian*x + base
				if (homopolymereCounter < gapLength)
				{	
					gaussianA = (geQ[a] - geBase) / (gapLength - 1);
				}
				else
				{	
					gaussianA = (geQ[a] - geBase) / (homopolymereCounter - 1);
					influenceEndingIndex = a - homopolymereCounter - homopolymereInfluence + 1;
					fillBaseTemp = geBase + gaussianA;
				}

				int c=0;
				for (c = 0; c < homopolymereCounter - 1; c++)
				{
					geQ[a - 1 - c] = geQ[a - c] - gaussianA;
				}
				a = a - c + 1;

			}//int a
		}

		protected override void Traceback()
		{
		   PairwiseAlignmentBuilder paBuilder = new PairwiseAlignmentBuilder();
           int baseDatabaseSequencePos = startAlignmentDatabase;
           int baseQuerySequencePos = startAlignmentQuery;
		   float penalty = penaltyGapExist;

		   // Walks forward from the best cell until it reaches a cell with no recorded move.
		   while (matrix[baseDatabaseSequencePos, baseQuerySequencePos].lastMove != LastMove.None)
		   {
			   switch (matrix[baseDatabaseSequencePos, baseQuerySequencePos].lastMove)
			   {
				   case LastMove.Diagonal:
					   paBuilder.Append_3_prime(databaseSequence[baseDatabaseSequencePos],
								 querySequence[baseQuerySequencePos]);

					   baseDatabaseSequencePos++;
					   baseQuerySequencePos++;
					   break;
				   case LastMove.Deletion:
					   int oldDeletionSeqPos = baseDatabaseSequencePos;

					   // A gap starts at the cheaper position cost, the same one the fill used at
					   // this cell.
					   penalty = Math.Min(geD[baseDatabaseSequencePos], geQ[baseQuerySequencePos]);
					//Making sure a gap is not deleted:
					   do
					   {  
						   // Adds one gap column per pass. The walk stops when the reached cell's
						   // score equals the gap cell's score plus a gap's cost for the steps
						   // taken, after rounding to 6 decimals. Example: gap cell 20, penalty 10
						   // and extend 2 stop at the cell scoring 34, three steps on.
						   paBuilder.Append_3_prime(databaseSequence[baseDatabaseSequencePos], '-');
						   baseDatabaseSequencePos++;
						   //End check
						   if (Math.Abs(Math.Round(matrix[baseDatabaseSequencePos, baseQuerySequencePos].score, 6) -
								 Math.Round(matrix[oldDeletionSeqPos, baseQuerySequencePos].score + penalty +
												penaltyGapExtend * (baseDatabaseSequencePos - oldDeletionSeqPos - 1)
										,6)) < 0.0001) //Make sure we removed the previous gap
						   {
								break;
						   }//End end check

						   //crossing boundaries not inside a box
						   if (penalty != penaltyGapExist) //Only need if we are not in a homopolymere region
						   {
							   // Outside runs, each boundary stepped onto raises the opening cost
							   // by boundaryCrossPenalty, never above the full penalty.
							   if (boundaryD[baseDatabaseSequencePos] == true)
							   {
								   penalty = penalty + boundaryCrossPenalty;
								   if (penalty > penaltyGapExist)
									   penalty = penaltyGapExist;
							   }
						   }//end crossing boundaries
					   } while (true);

					   break;
				   case LastMove.Insertion:
					   int oldInsertionSeqPos = baseQuerySequencePos;

					   // The same walk along the query.
					   penalty = Math.Min(geD[baseDatabaseSequencePos], geQ[baseQuerySequencePos]);
					//Making sure a gap is not inserted:
					   do
					   {
						   paBuilder.Append_3_prime('-', querySequence[baseQuerySequencePos]);
						   baseQuerySequencePos++;
						   //End check
						   if (Math.Abs(Math.Round(matrix[baseDatabaseSequencePos, baseQuerySequencePos].score, 6) -
								 Math.Round(matrix[baseDatabaseSequencePos, oldInsertionSeqPos].score + penalty +
												penaltyGapExtend * (baseQuerySequencePos - oldInsertionSeqPos - 1)
										,6)) < 0.0001) 
						//Make sure we removed the previous gap
						   {
								break;
						   }//End end check

						//crossing boundaries not inside a box
						   if (penalty != penaltyGapExist) //Only need if we are not in a homopolymere region
						   {
							   if (boundaryQ[baseQuerySequencePos] == true)
							   {
								   penalty = penalty + boundaryCrossPenalty;
								   if (penalty > penaltyGapExist)
									   penalty = penaltyGapExist;
							   }
						   }//end crossing boundaries
					   } while (true);

					   break;
				   default:
					   throw new InvalidOperationException("this should not happen");
			   }
		   }
		   // Only a positive best score yields an alignment. The starts become 1-based here, while
		   // the ends, one past the last 0-based index used, already are. Example: start cell 4
		   // and a stop at 10 cover bases 5 to 10.
		   if (highScore > 0)
		   {
			   endAlignmentDatabase = baseDatabaseSequencePos;
			   endAlignmentQuery = baseQuerySequencePos;
			   alignment = paBuilder.GetAlignment();

				startAlignmentQuery++;
				startAlignmentDatabase++;
		   }
		}

		/// <summary>
		/// Truncates each cost to an int and concatenates the values without separators, one per
		/// index including Length.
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
