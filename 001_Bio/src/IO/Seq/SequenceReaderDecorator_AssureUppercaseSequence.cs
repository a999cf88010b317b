/*
 * Passes batches from an inner reader through after calling ToUpper on the Sequence of each item.
 */
using System;
using System.Collections.Generic;

namespace Bio.IO.Seq
{
    /// <summary>
    /// makes sure that the sequence is uppercase
    /// </summary>
    /// <typeparam name="TSimpleSequence"></typeparam>
    public class SequenceReaderDecorator_AssureUppercaseSequence<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {
        #region members
        private ISequenceReader<TSimpleSequence> reader;
        #endregion

        #region constructors
        public SequenceReaderDecorator_AssureUppercaseSequence(ISequenceReader<TSimpleSequence> reader)
        {
            this.reader = reader;
        }
        #endregion constructors

        #region ISequenceReader<TSimpleSequence> Members
        public List<TSimpleSequence> GetSequences()
        {
            // The inner reader's list and items are returned directly and no copy is made.
            // ToUpper's return value is not used, so any change is whatever that call does to the
            // object itself.
            List<TSimpleSequence> sequences = this.reader.GetSequences();
            foreach (TSimpleSequence s in sequences)
            {
                s.Sequence.ToUpper();
            }
            return sequences;
        }

        #endregion ISequenceReader<TSimpleSequence> Members

        #region IDisposable Members

        /// <summary>
        /// Closing this decorator also closes the inner reader.
        /// </summary>
        public void Close()
        {
            this.reader.Close();
        }
        #endregion

        #region ISimpleSequenceReader Members

        /// <summary>
        /// Forwarded, so the inner reader uses this prototype.
        /// </summary>
        public Bio.Seq.ISequence SequencePrototype
        {
            get
            {
                return this.reader.SequencePrototype;
            }
            set
            {
                this.reader.SequencePrototype = value;
            }
        }

        #endregion
    }
}
