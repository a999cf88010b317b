using System;
using System.Linq;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    /// <summary>
    /// Holds one aligned pair: position i of DatabaseSequence is paired with position i of
    /// QuerySequence, and '-' marks a gap. Both sequences always have equal length, which Length
    /// and GetSubAlignment rely on.
    /// </summary>
    public class PairwiseAlignment
    {
        #region attributes
        /// <summary>
        /// the aligned database sequence
        /// </summary>
        private ISequence databaseSequence;
        /// <summary>
        /// the aligned query sequence
        /// </summary>
        private ISequence querySequence;
        /// <summary>
        /// every PairwiseAlignment has an instance of type IAlignmentFormater which is used to print the alignment
        /// </summary>
        private IAlignmentFormater formater;
        #endregion

        #region constructors
        /// <summary>
        /// default constructor of TwoSequenceAlignment
        /// </summary>
        /// <param name="databaseSequence">the aligned database sequence</param>
        /// <param name="querySequence">the aligned query sequence</param>
        public PairwiseAlignment(ISequence databaseSequence, ISequence querySequence)
        {
            // Unequal lengths would leave columns without a partner, so construction fails instead
            // of keeping a ragged pair.
            if(databaseSequence.Length != querySequence.Length)
            {
                throw new InvalidOperationException("Unable to initialize TwoSequenceAlignment, the two sequences have to be of equal length");
            }
            this.databaseSequence = databaseSequence;
            this.querySequence = querySequence;
            // Both fields are assigned before the formater is built, so it already sees both
            // sequences when it receives this instance.
            formater = new PairwiseAlignmentFormater_WaterEmboss(this);
        }
        #endregion

        #region methods
        /// <summary>
        /// returns the communicating character pairs on position i as char array
        /// </summary>
        /// <param name="index">position in alignment</param>
        /// <returns>communicating character pairs as char array</returns>
        public char[] this[int index]
        {
            // What a column returns depends on the formater currently set.
            get { return formater.IndexAccess(index); }
        }
        /// <summary>
        /// the aligned database sequence, inserted indels (gaps) are part of it
        /// </summary>
        public ISequence DatabaseSequence 
        {
            get { return databaseSequence; }
        }
        /// <summary>
        /// specifies the formater which should be used to generate the string on PrintAlignment/ToString
        /// </summary>
        public IAlignmentFormater AlignmentFormater
        {
            get { return formater; }
            // Assigning null makes the indexer, SimilaritySequence and ToString throw
            // NullReferenceException.
            set { formater = value; }
        }
        /// <summary>
        /// the aligned database sequence without indels (gaps)
        /// </summary>
        public ISequence DatabaseSequence_WithoutIndels 
        {
            get
            {
                // Builds a new sequence on every access, so each read costs one full pass. Only
                // '-' is dropped, e.g. "AC-G" gives "ACG".
                ISequence dbSeq_withoutGaps = SequenceFactory.GetDefaultSequence();
                
                for (int i = 0; i < this.DatabaseSequence.Length; i++)
			    {
                    if (this.DatabaseSequence[i] != '-')
                    {
                        dbSeq_withoutGaps.Append(this.DatabaseSequence[i]);
                    }
			    }

                return dbSeq_withoutGaps;
            }
        }
        /// <summary>
        /// the similarity sequence of the alignment, provided by the formater
        /// </summary>
        public ISequence SimilaritySequence 
        {
            get { return formater.SimilaritySequence; }
        }
        /// <summary>
        /// the aligned query sequence, inserted indels (gaps) are part of it
        /// </summary>
        public ISequence QuerySequence 
        {
            get { return querySequence; }
        }
        /// <summary>
        /// the aligned query sequence without indels (gaps)
        /// </summary>
        public ISequence QuerySequence_WithoutIndels 
        {
            get
            {
                ISequence querySeq_withoutGaps = SequenceFactory.GetDefaultSequence();

                for (int i = 0; i < querySequence.Length; i++)
                {
                    if (querySequence[i] != '-')
                    {
                        querySeq_withoutGaps.Append(querySequence[i]);
                    }
                }

                return querySeq_withoutGaps;
            }
        }
        /// <summary>
        /// returns a subsequence of the aligned database and query sequence
        /// </summary>
        /// <param name="startPosition">position where subsequence begins</param>
        /// <param name="length">length of subsequence</param>
        /// <returns>subsequence of the alignment as new alignment</returns>
        public PairwiseAlignment GetSubAlignment(int startPosition, int length)
        {
            // Both sequences are cut at the same columns, so the equal-length rule holds. The
            // sub-alignment gets the constructor's default formater, not one assigned to this
            // instance.
            return new PairwiseAlignment(databaseSequence.SubSequence(startPosition, length), querySequence.SubSequence(startPosition, length));
        }
        /// <summary>
        /// length of the alignment
        /// </summary>
        public int Length { get { return databaseSequence.Length; } }

        #endregion

        #region toString()
        /// <summary>
        /// calls AlignmentFormater.PrintAlignment();
        /// </summary>
        public override string ToString()
        {
 	        return formater.PrintAlignment();
        }
        #endregion
    }
}
