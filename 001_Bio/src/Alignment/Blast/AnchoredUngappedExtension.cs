using Bio.Seq;
using Bio.Alignment.Pairwise;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Given the two sequences, anchor hit and a substitution matrix,
    /// this class calculates the extension of a two 3-mers in both directions with a
    /// change point like algorithm.
    /// </summary>
    /// <remarks>
    /// This means that the extension in a given direction will be stopped if the
    /// sum of the matching score plus this temporary score decreases for
    /// a predefined length of amino acids.
    /// Therefore class contains no gap,
    /// and is doing an ungapped extension.
    /// </remarks>
    public class AnchoredUngappedExtension : IAnchoredDynamicProgramming
    {
        /// <summary>
        /// Extends without gaps: it walks left and then right along one diagonal and keeps the best
        /// running score.
        /// </summary>
        private ISequence databaseSequence; 
        private ISequence querySequence; 
        private SubstitutionMatrix substitutionMatrix; 
        private PairwiseAlignment alignment; 
        private int anchorPosDatabase;
        private int anchorPosQuery;
        private int testLength; 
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
        /// <param name="testLength">The minimal number of amino acids, character 
        /// similarities shouldn't be at least in the larger sequence.</param>
        public AnchoredUngappedExtension(ISequence databaseSequence, ISequence querySequence,
             SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery,
             int testLength)
        {
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            // The anchor positions are converted from 1-based to 0-based.
            anchorPosDatabase = (anchorPositionDatabase - 1);
            anchorPosQuery = (anchorPositionQuery - 1);
            this.substitutionMatrix = substitutionMatrix;
            this.testLength = testLength; 
            CreateAlignment();
        }

        /// <summary>
        /// Performs the alignment
        /// </summary>
        private void CreateAlignment()
        {
            // The 5' walk starts on the anchor itself, so the anchor's score is counted here.
            int databaseIndex = anchorPosDatabase; // 5'
            int queryIndex = anchorPosQuery;
            // currentDiff counts steps since the last improvement. The walk stops after testLength
            // + 1 steps without a gain.
            int currentDiff = 0;
            float currScore = highscore;

            for (; databaseIndex >= 0 && queryIndex >= 0 && currentDiff <= testLength; 
                databaseIndex--, queryIndex--, currentDiff++)
            {
                // A score that goes down does not stop the walk at once. Only a long run without a
                // new best does.
                currScore += (this.substitutionMatrix[this.databaseSequence[databaseIndex], this.querySequence[queryIndex]]);
                if (currScore > highscore)
                {
                    // A new best moves the start and resets the patience counter.
                    highscore = currScore;
                    currentDiff = 0;
                    // The start is stored 1-based. If no step ever improves the score, the start
                    // stays at its default of 0.
                    alignmentStartDatabase = databaseIndex + 1;
                    alignmentStartQuery = queryIndex + 1;
                }

            }
            // The 3' walk begins after the anchor, so the anchor is not scored twice.
            databaseIndex = anchorPosDatabase + 1; // 3'
            queryIndex = anchorPosQuery + 1;
            // The walk resumes from the best 5' score, so the right extension builds on the left
            // one.
            currScore = highscore;
            currentDiff = 0;

            // The patience counter starts again, so the 5' walk's stop does not end this one. The
            // walk also stops at the end of either sequence.
            for (; databaseIndex < this.databaseSequence.Length && queryIndex < this.querySequence.Length 
                && currentDiff <= testLength; databaseIndex++, queryIndex++, currentDiff++)
            {
                currScore += (this.substitutionMatrix[this.databaseSequence[databaseIndex], this.querySequence[queryIndex]]);
                if (currScore > highscore)
                {
                    highscore = currScore;
                    currentDiff = 0;
                    alignmentEndDatabase = databaseIndex + 1;
                    alignmentEndQuery = queryIndex + 1;
                }
            }
        }

        #region IDynamicProgramming Members
        /// <summary>
        ///  Gets the alignment.
        /// </summary>
        /// <returns>The ungapped alignment.</returns>
        public PairwiseAlignment GetAlignment()
        {
            // The alignment is built lazily on the first call and then cached.
            if (alignment == null)
            {
                alignment = new PairwiseAlignment(this.databaseSequence.SubSequence(alignmentStartDatabase - 1, alignmentEndDatabase - alignmentStartDatabase + 1),
                    this.querySequence.SubSequence(alignmentStartQuery - 1, alignmentEndQuery - alignmentStartQuery + 1));
            }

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

        public int LengthOfUngapedSimilarityTest
        {
            get { return testLength; }
        }

        #endregion
        #region IAnchoredDynamicProgramming Members

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix,
            int anchorPositionDatabase, int anchorPositionQuery)
        {
            return new AnchoredUngappedExtension(database, query, substitutionMatrix, anchorPositionDatabase, anchorPositionQuery,
                this.LengthOfUngapedSimilarityTest);
        }

        public IAnchoredDynamicProgramming NewDynamicProgramming(ISequence database, ISequence query, SubstitutionMatrix substitutionMatrix, int anchorPositionDatabase, int anchorPositionQuery, bool plusplusOrientation)
        {
            return this.NewDynamicProgramming(database, query, substitutionMatrix, anchorPositionDatabase, anchorPositionQuery);
        }
        #endregion
    }
}
