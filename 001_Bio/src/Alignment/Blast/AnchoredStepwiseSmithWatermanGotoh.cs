using Bio.Seq;
using Bio.Alignment.Pairwise;
using Bio.Alignment.Pairwise.Misc;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Given the two sequences, anchor hit and a substitution matrix,
    /// this class performs a local alignment that considers all gaps.
    /// </summary>
    public class AnchoredStepwiseSmithWatermanGotoh : IAnchoredDynamicProgramming
    {
        /// <summary>
        /// Extends an anchor in both directions with a chain of small Smith-Waterman-Gotoh steps of
        /// smithWatermanSize, instead of one large matrix.
        /// </summary>
        private ISequence databaseSequence;
        private ISequence querySequence;
        private int smithWatermanSize;
        private int overlap;
        private SubstitutionMatrix substitutionMatrix;
        private PairwiseAlignment alignment;
        private int anchorPosDatabase;    //value given to the constructor == index
        private int anchorPosQuery;
        private int alignmentStartDatabase;
        private int alignmentStartQuery;
        private int alignmentEndDatabase;
        private int alignmentEndQuery;
        private float highscore;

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
        /// <param name="smithWatermanSize">Side length of SW matrix</param>
        /// <param name="overlap">The size of the overlap of each dynamic programming step.</param>
        public AnchoredStepwiseSmithWatermanGotoh(ISequence databaseSequence, ISequence querySequence,
             SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery,
             int smithWatermanSize, int overlap)
        {
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            // The anchor positions come in 1-based and are stored 0-based.
            anchorPosDatabase = (anchorPositionDatabase - 1);
            anchorPosQuery = (anchorPositionQuery - 1);
            this.substitutionMatrix = substitutionMatrix;
            this.smithWatermanSize = smithWatermanSize;
            this.overlap = overlap;

            this.CreateAlignment();
        }

        /// <summary>
        /// Performs the alignment
        /// </summary>
        private void CreateAlignment()
        {
            PairwiseAlignmentBuilder builder = new PairwiseAlignmentBuilder();
            bool alignIt = true;
            int databaseIndex = anchorPosDatabase;
            int queryIndex = anchorPosQuery;
            while (alignIt)
            {
                ISequence relDatabase;
                ISequence relQuery;
                // Near the start of the database, the database window is shortened to what
                // remains. This is the last 5' step.
                if (databaseIndex - smithWatermanSize <= 0 && queryIndex - smithWatermanSize > 0)
                {
                    // The window covers positions before databaseIndex and ends just before it, so
                    // the anchor itself is left to the 3' pass.
                    relDatabase = this.databaseSequence.SubSequence(0, databaseIndex);
                    relQuery = this.querySequence.SubSequence(queryIndex - smithWatermanSize, this.smithWatermanSize);
                    alignIt = false;
                }
                else if (queryIndex - smithWatermanSize <= 0 && databaseIndex - smithWatermanSize > 0)
                {
                    relDatabase = this.databaseSequence.SubSequence(databaseIndex - smithWatermanSize, this.smithWatermanSize);
                    relQuery = this.querySequence.SubSequence(0, queryIndex);
                    alignIt = false;
                }
                else if (databaseIndex - smithWatermanSize <= 0 || queryIndex - smithWatermanSize <= 0)
                {
                    relQuery = this.querySequence.SubSequence(0, queryIndex);
                    relDatabase = this.databaseSequence.SubSequence(0, databaseIndex);
                    alignIt = false;
                }
                else
                {
                    relDatabase = this.databaseSequence.SubSequence(databaseIndex - smithWatermanSize, this.smithWatermanSize);
                    relQuery = this.querySequence.SubSequence(queryIndex - smithWatermanSize, this.smithWatermanSize);
                }
                // Overlap is passed only while more steps follow; the final step gets 0.
                SmithWatermanGotoh_OneSided_5prime partialAlignment = new SmithWatermanGotoh_OneSided_5prime(relDatabase, relQuery, substitutionMatrix, alignIt ? overlap : 0);
                // The step returns a start relative to its window, and this moves the index to the
                // new left edge for the next window.
                databaseIndex = databaseIndex + partialAlignment.Start_Database;
                queryIndex = queryIndex + partialAlignment.Start_Query;
                builder.Append_5_prime(partialAlignment.GetAlignment());
                // The total score is the sum of the scores of all partial steps from both
                // directions.
                highscore = highscore + partialAlignment.Score;
                // When a step's best score lies at its outer edge, extending further cannot help,
                // so the walk stops.
                if (partialAlignment.HighScoreAtBeginningOfAlignment) alignIt = false;
            }
            // Converts the 0-based index back to 1-based.
            alignmentStartDatabase = databaseIndex + 1;
            alignmentStartQuery = queryIndex + 1;
            // Since databaseIndex + 1 is the first position handed to each window, the 3' pass
            // starts at the anchor itself.
            databaseIndex = anchorPosDatabase - 1;
            queryIndex = anchorPosQuery - 1;
            alignIt = true;
            while (alignIt)
            {
                ISequence relDatabase;
                ISequence relQuery;
                if (databaseIndex + smithWatermanSize >= this.databaseSequence.Length && queryIndex + smithWatermanSize < this.querySequence.Length)
                {
                    // The window is cut to reach the end of the database sequence. This is the
                    // last 3' step.
                    relDatabase = this.databaseSequence.SubSequence(databaseIndex + 1, this.databaseSequence.Length - databaseIndex - 1);
                    relQuery = this.querySequence.SubSequence(queryIndex + 1, this.smithWatermanSize);
                    alignIt = false;
                }
                else if (queryIndex + smithWatermanSize >= this.querySequence.Length && databaseIndex + smithWatermanSize < this.databaseSequence.Length)
                {
                    relDatabase = this.databaseSequence.SubSequence(databaseIndex + 1, this.smithWatermanSize);
                    relQuery = this.querySequence.SubSequence(queryIndex + 1, this.querySequence.Length - queryIndex - 1);
                    alignIt = false;
                }
                else if (databaseIndex + smithWatermanSize >= this.databaseSequence.Length || queryIndex + smithWatermanSize >= this.querySequence.Length)
                {
                    relQuery = this.querySequence.SubSequence(queryIndex + 1, this.querySequence.Length - queryIndex - 1);
                    relDatabase = this.databaseSequence.SubSequence(databaseIndex + 1, this.databaseSequence.Length - databaseIndex - 1);
                    alignIt = false;
                }
                else
                {
                    relDatabase = this.databaseSequence.SubSequence(databaseIndex + 1, this.smithWatermanSize);
                    relQuery = this.querySequence.SubSequence(queryIndex + 1, this.smithWatermanSize);
                }
                SmithWatermanGotoh_OneSided_3prime partialAlignment = new SmithWatermanGotoh_OneSided_3prime(relDatabase, relQuery, substitutionMatrix, alignIt ? overlap : 0);
                // The step returns an end relative to its window, and this advances the index by
                // that amount.
                databaseIndex = databaseIndex + partialAlignment.End_Database;
                queryIndex = queryIndex + partialAlignment.End_Query;
                builder.Append_3_prime(partialAlignment.GetAlignment());
                highscore = highscore + partialAlignment.Score;
                if (partialAlignment.HighScoreAtBeginningOfAlignment) alignIt = false;
            }
            // The end is reported 1-based.
            alignmentEndDatabase = databaseIndex + 1;
            alignmentEndQuery = queryIndex + 1;
            // The builder holds the 5' pieces, prepended in order, and the 3' pieces, appended in
            // order, as one alignment.
            this.alignment = builder.GetAlignment();
        }

        #region IDynamicProgramming Members

        /// <value>
        /// Gets the length of the side of the dynamic programming matrix.
        /// </value>
        public int DynamicProgrammingMatrixLength
        {
            get { return smithWatermanSize; }
        }

        /// <value>
        /// Gets the size of the overlap of each dynamic programming step.
        /// </value>
        public int DynamicProgrammingMatrixOverlapLength
        {
            get { return overlap; }
        }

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

        /// <summary>
        /// returns the SubstitutionMatrix which was passed in the constructor.
        /// </summary>
        public SubstitutionMatrix SubstitutionMatrix
        {
            get { return substitutionMatrix; }
        }

        #endregion
        #region IAnchoredDynamicProgramming Members

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix,
            int anchorPositionDatabase, int anchorPositionQuery)
        {
            // The new instance copies this instance's matrix size and overlap.
            return new AnchoredStepwiseSmithWatermanGotoh(database, query, substitutionMatrix, anchorPositionDatabase, anchorPositionQuery,
                this.DynamicProgrammingMatrixLength, this.DynamicProgrammingMatrixOverlapLength);
        }

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery, bool plusplusOrientation)
        {
            // Orientation is ignored by this aligner.
            return this.NewDynamicProgramming(database, query, substitutionMatrix, anchorPositionDatabase, anchorPositionQuery);
        }

        #endregion
    }
}
