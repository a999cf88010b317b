/*
 * Renames sequences from an inner reader so that no name repeats across everything this instance
 * has returned. dict holds every name handed out so far, along with how many times each original
 * name was seen. Because dict lives as long as the instance, uniqueness holds across batches, not
 * just within one.
 */
using System;
using System.Collections.Generic;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Assures that every sequence has a unique fastaID.
    /// </summary>
    /// <typeparam name="TSimpleSequence"></typeparam>
    public class SequenceReaderDecorator_UniqueSeqID<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {
        #region members
        private ISequenceReader<TSimpleSequence> reader;
        private Dictionary<string, int> dict;
        #endregion

        #region constructors
        public SequenceReaderDecorator_UniqueSeqID(ISequenceReader<TSimpleSequence> reader)
        {
            this.dict = new Dictionary<string, int>();
            this.reader = reader;
        }
        #endregion constructors

        #region ISequenceReader<TSimpleSequence> Members
        public List<TSimpleSequence> GetSequences()
        {
            // Items are renamed in place in the inner reader's list, and that list is returned.
            List<TSimpleSequence> sequences = this.reader.GetSequences();
            int duplicates = 0;
            foreach (TSimpleSequence s in sequences)
            {
                if (dict.ContainsKey(s.Name))
                {
                    duplicates++;
                    // Example: names a, a, a become a, a_1, a_2. The stored count 1 gives the
                    // suffix _1 and becomes 2, and so on.
                    int i = dict[s.Name]++;
                    s.Name += '_' + i.ToString();
                    // If the suffixed name is already taken, for example because a real record
                    // named a_1 came first, '*' is appended until the name is free, giving a_1*.
                    while (dict.ContainsKey(s.Name))
                    {
                        s.Name += "*";
                    }
                    // The new name is registered too, so a later record with that exact name is
                    // renamed in turn.
                    dict.Add(s.Name, 1);
                }
                else
                {
                    dict.Add(s.Name, 1);
                }
            }
            return sequences;
        }

        #endregion ISequenceReader Members

        #region ISimpleSequenceReader Members

        public Bio.Seq.ISequence SequencePrototype
        {
            get { return this.reader.SequencePrototype; }
            set { this.reader.SequencePrototype = value; }
        }

        #endregion

        #region IDisposable Members

        public void Close()
        {
            this.reader.Close();
        }
        #endregion
    }
}
