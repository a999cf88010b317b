using Bio.Seq;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Given the two sequences, anchor hit and a substitution matrix,
    /// this class performs a local alignment with maximum size boundaries
    /// which belongs to the position of the anchor hit.
    /// </summary>
    public class AnchoredSmithWatermanGotoh : IAnchoredDynamicProgramming
    {
        private ISequence databaseSequence;
        private ISequence querySequence;
        private SubstitutionMatrix substitutionMatrix;
        private PairwiseAlignment alignment;
        private int anchorPosDatabase;    
        private int anchorPosQuery;
        /// <summary>
        /// These are null unless set. While null, no upper cap is applied to the flank widths.
        /// </summary>
        private int? maxBoundary_5P;    // 5' boundary
        private int? maxBoundary_3P;    // 3' boundary
        private int alignmentStartDatabase;
        private int alignmentStartQuery;
        private int alignmentEndDatabase;
        private int alignmentEndQuery;
        private float highscore;
        private int subDatabaseStart;

        /// <param name="databaseSequence">De novo sequence</param>
        /// <param name="querySequence">Query sequence</param>
        /// <param name="anchorPositionDatabase">The position where the de novo database and the
        ///            <paramref name="querySequence"/> show their first possible common point (position of
        ///            3-mer or longer).
        ///            </param>
        /// <param name="anchorPositionQuery">The position where the de novo database and the
        ///            <paramref name="querySequence"/> show their first possible common point (position of
        ///            3-mer or longer).
        ///            </param>
        /// <param name="substitutionMatrix">The scoring system to score the final alignment.</param>
        public AnchoredSmithWatermanGotoh(ISequence databaseSequence, ISequence querySequence,
             SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery)
        {
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;
            // The anchors are stored unchanged, without converting them to 0-based.
            anchorPosDatabase = anchorPositionDatabase;
            anchorPosQuery = anchorPositionQuery;
            this.InitiateAlignment();
        }

        /// <summary>
        /// This constructor only serves as a template for NewDynamicProgramming and runs no
        /// alignment.
        /// </summary>
        public AnchoredSmithWatermanGotoh()
        {

        }

        public void InitiateAlignment()
        {
            // Gap-affordable flank estimate, as in the 454 variant. Only a negative result is
            // replaced by 10; values from 0 to 9 are kept as they are.
            int boundary5P = (int)(((double)anchorPosQuery * substitutionMatrix.HighestScore - substitutionMatrix.GapExistPenalty) / substitutionMatrix.GapExtendPenalty);
            if (boundary5P < 0)
            {
                boundary5P = 10;
            }
            else 
                if (maxBoundary_5P != null && boundary5P > maxBoundary_5P)
                {
                    boundary5P = maxBoundary_5P.Value;
                }
            // The 3' flank is estimated from half the query length. A negative result becomes 10.
            int boundary3P = (int)((((double)querySequence.Length / 2) * substitutionMatrix.HighestScore - substitutionMatrix.GapExistPenalty) / substitutionMatrix.GapExtendPenalty);
            if (boundary3P < 0)
            {
                boundary3P = 10;
            }
            else 
                if (maxBoundary_3P != null && boundary3P > maxBoundary_3P)
                {
                    boundary3P = maxBoundary_3P.Value;
                }
            // The window start is placed on the anchor diagonal minus the 5' flank, and is clipped
            // at 0 below.
            subDatabaseStart = anchorPosDatabase - anchorPosQuery - boundary5P;

            if (subDatabaseStart < 0) subDatabaseStart = 0;
            // The window end is placed on the diagonal plus the 3' flank, and is clipped at the
            // database end.
            int subDatabaseEnd = anchorPosDatabase + (querySequence.Length - anchorPosQuery) + boundary3P - 1;
            if (subDatabaseEnd >= databaseSequence.Length) subDatabaseEnd = databaseSequence.Length - 1;

            ISequence relevantDatabase = this.databaseSequence.SubSequence(subDatabaseStart, subDatabaseEnd - subDatabaseStart + 1);
            
            IDynamicProgramming swAlignment = new Bio.Alignment.Pairwise.SmithWatermanGotoh(relevantDatabase, querySequence, 
                substitutionMatrix);

            this.alignment = swAlignment.GetAlignment();
            // Only the database coordinates need the window offset added back; the query was
            // aligned whole.
            alignmentStartDatabase = subDatabaseStart + swAlignment.Start_Database;
            alignmentEndDatabase = subDatabaseStart + swAlignment.End_Database;
            alignmentStartQuery = swAlignment.Start_Query;
            alignmentEndQuery = swAlignment.End_Query;
            highscore = swAlignment.Score;
        }

        #region IAnchoredDynamicProgramming Members

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery)
        {
            return new AnchoredSmithWatermanGotoh(database, query, substitutionMatrix, anchorPositionDatabase, anchorPositionQuery);
        }

        #endregion
        #region IDynamicProgramming Members

        /// <summary>
        ///  Gets the alignment.
        /// </summary>
        /// <returns>The SmithWatermanGotoh alignment.</returns>
        public PairwiseAlignment GetAlignment()
        {
            return alignment;
        }

        /// <value>
        /// Gets the score of the alignment.
        /// </value>
        public float Score
        {
            get { return highscore; }
        }

        /// <summary>
        /// returns the SubstitutionMatrix which was passed in the constructor.
        /// </summary>
        public SubstitutionMatrix SubstitutionMatrix
        {
            get { return substitutionMatrix; }
        }

        /// <value>
        /// Returns the start position of the alignment.
        /// </value>
        public int Start_Database
        {
            get { return alignmentStartDatabase; }
        }

        /// <value>
        /// Returns the start position of the alignment.
        /// </value>
        public int Start_Query
        {
            get { return alignmentStartQuery; }
        }

        /// <value>
        /// Returns the end position of the alignment.
        /// </value>
        public int End_Database
        {
            get { return alignmentEndDatabase; }
        }

        /// <value>
        /// Returns the end position of the alignment.
        /// </value>
        public int End_Query
        {
            get { return alignmentEndQuery; }
        }
        #endregion

        #region IAnchoredDynamicProgramming Members

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery, bool plusplusOrientation)
        {
            // Orientation is ignored by this aligner.
            return new AnchoredSmithWatermanGotoh(database, query, substitutionMatrix, anchorPositionDatabase, anchorPositionQuery);
        }

        #endregion
    }
}
