using Bio.Seq;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Given the two sequences, anchor hit and a substitution matrix,
    /// this class performs a local alignment with maximum size boundaries
    /// which belongs to the position of the anchor hit.
    /// </summary>
    /// <remarks>
    /// This class also consider the occurrence of homopolymeres that are
    /// common for 454 sequences.
    /// </remarks>
    public class Anchored454SmithWatermanGotoh : IAnchoredDynamicProgramming
    {
        /// <summary>
        /// Aligns the whole query against a database window cut around the anchor, using the
        /// homopolymer-aware 454 aligners.
        /// </summary>
        private ISequence databaseSequence;
        private ISequence querySequence;
        private SubstitutionMatrix substitutionMatrix;
        private PairwiseAlignment alignment;
        private int anchorPosDatabase;
        private int anchorPosQuery;
        private float homopolymereTransgressionBoundary;
        private int alignmentStartDatabase;
        private int alignmentStartQuery;
        private int alignmentEndDatabase;
        private int alignmentEndQuery;
        private float highscore;
        private int subDatabaseStart;

        /// <summary>
        /// These are fixed upper limits for the flank widths: at most 50 on the 5' side and 200 on
        /// the 3' side.
        /// </summary>
        private int? maxBoundary_5P = 50;
        private int? maxBoundary_3P = 200;

        private bool plusplusOrientation = true;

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
        /// <param name="plusplusOrientation">Indicates whether the alignment should take place in
        /// the database sequence plus plus orientation, means that the keyhits start would be gained
        /// was gained with the sequence and the keyhis in the original orientation (e.g. for the
        /// database global hits would be gained with all six reading frames from the sequences
        /// and the keyhits from only one of the reading frames and the original read: 
        /// plusplusOrientarion = true) or vice versa (plusplusOrientarion = false).
        /// </param>
        /// <param name="homopolymereTransgressionBoundary">The amount by which a homopolymere may exceed
        /// the length of its counterpart.</param>
        public Anchored454SmithWatermanGotoh(ISequence databaseSequence, ISequence querySequence,
             SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery,
             bool plusplusOrientation, float homopolymereTransgressionBoundary)
        {
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            this.substitutionMatrix = substitutionMatrix;
            // Unlike the stepwise and ungapped classes, this one stores the anchors unchanged.
            anchorPosDatabase = anchorPositionDatabase;
            anchorPosQuery = anchorPositionQuery;
            this.plusplusOrientation = plusplusOrientation;
            this.homopolymereTransgressionBoundary = homopolymereTransgressionBoundary;
            this.InitiateAlignment();
        }

        /// <summary>
        /// This constructor only serves as a template for NewDynamicProgramming. It runs no
        /// alignment, and the sequences and matrix stay null.
        /// </summary>
        public Anchored454SmithWatermanGotoh(float homopolymereTransgressionBoundary)
        {
            this.homopolymereTransgressionBoundary = homopolymereTransgressionBoundary;
        }

        public void InitiateAlignment()
        {
            // Estimates how many gap extensions the best possible score before the anchor could
            // pay for. For example, anchor 20, highest score 5, gap exist 10 and gap extend 2 give
            // (100 - 10) / 2 = 45.
            int boundary5P = (int)(((double)anchorPosQuery * substitutionMatrix.HighestScore - substitutionMatrix.GapExistPenalty) /
                substitutionMatrix.GapExtendPenalty);
            // The flank is kept between 10 and maxBoundary_5P.
            if (boundary5P < 10)
            {
                boundary5P = 10;
            }
            else
            if (maxBoundary_5P != null && boundary5P > maxBoundary_5P)
            {
                boundary5P = maxBoundary_5P.Value;
            }
            // The same estimate, using half the query length. For example, a query of 100 with the
            // same matrix gives (250 - 10) / 2 = 120, which stays under the cap of 200.
            int boundary3P = (int)((((double)querySequence.Length / 2) * substitutionMatrix.HighestScore - substitutionMatrix.GapExistPenalty) /
                substitutionMatrix.GapExtendPenalty);
            if (boundary3P < 10)
            {
                boundary3P = 10;
            }
            else
            if (maxBoundary_3P != null && boundary3P > maxBoundary_3P)
            {
                boundary3P = maxBoundary_3P.Value;
            }
            // The window starts where the query's first base would lie on the anchor diagonal,
            // minus the 5' flank. It is clipped at 0.
            subDatabaseStart = anchorPosDatabase - anchorPosQuery - boundary5P;
            if (subDatabaseStart < 0) subDatabaseStart = 0;
            // The window ends where the query's last base would lie on the diagonal, plus the 3'
            // flank. It is clipped at the last database index.
            int subDatabaseEnd = anchorPosDatabase + (querySequence.Length - anchorPosQuery) + boundary3P - 1;
            if (subDatabaseEnd >= databaseSequence.Length) subDatabaseEnd = databaseSequence.Length - 1;

            ISequence relevantDatabase = this.databaseSequence.SubSequence(subDatabaseStart, subDatabaseEnd - subDatabaseStart + 1);
            IDynamicProgramming sw454Alignment;

            // The orientation flag chooses between the plus and minus 454 variants.
            if (plusplusOrientation)
            {
                sw454Alignment = new Bio.Alignment.Pairwise.SmithWatermanGotoh_454P(relevantDatabase, querySequence,
                    substitutionMatrix, homopolymereTransgressionBoundary);
            }
            else
            {
                sw454Alignment = new Bio.Alignment.Pairwise.SmithWatermanGotoh_454M(relevantDatabase, querySequence,
                    substitutionMatrix, homopolymereTransgressionBoundary);
            }

            this.alignment = sw454Alignment.GetAlignment();
            // Database coordinates are shifted from window-relative back to the full sequence.
            // Query coordinates are not shifted, because the whole query was aligned.
            alignmentStartDatabase = subDatabaseStart + sw454Alignment.Start_Database;
            alignmentEndDatabase = subDatabaseStart + sw454Alignment.End_Database;
            alignmentStartQuery = sw454Alignment.Start_Query;
            alignmentEndQuery = sw454Alignment.End_Query;
            highscore = sw454Alignment.Score;
        }

        #region IAnchoredDynamicProgramming Members

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix,
            int anchorPositionDatabase, int anchorPositionQuery)
        {
                // The new instance reuses this instance's stored orientation and homopolymer
                // boundary.
                return new Anchored454SmithWatermanGotoh(database, query, substitutionMatrix, anchorPositionDatabase,
                    anchorPositionQuery, this.plusplusOrientation, this.homopolymereTransgressionBoundary);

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

        /// <summary>
        /// This overload uses the orientation given as an argument, not the stored one.
        /// </summary>
        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery, bool plusplusOrientation)
        {
            return new Anchored454SmithWatermanGotoh(database, query, substitutionMatrix, anchorPositionDatabase,anchorPositionQuery,
                plusplusOrientation, this.homopolymereTransgressionBoundary);
        }

        #endregion
    }
}
