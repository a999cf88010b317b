/*
 * Reads every listed FASTA file to the end on the first GetSequences call and returns all their
 * records in one list, in file order. Each file goes through its own FastaReader_Sequence using
 * the current prototype, and its batches are drained until an empty one comes back. After the
 * first call hasRead is set, so later calls return an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Bio.IO.Seq.Misc
{
    public class FastaMultiFileReader_Accumulator<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {
        Bio.Seq.ISequenceValidator validator;
        bool ignoreInvalid;
        Bio.Seq.ISequence template = Bio.Seq.SequenceFactory.GetDefaultSequence();
        /// <summary>
        /// Set after the first full pass and never reset, so the files are read once per instance.
        /// </summary>
        bool hasRead;
        string[] paths;

        public FastaMultiFileReader_Accumulator(string[] paths, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
        {
            // An empty array is refused here; a null one fails on Length with a
            // NullReferenceException.
            if (paths.Length < 1)
            {
                throw new InvalidDataException("paths (string[] does not contain a valid path");
            }
            this.paths = paths;
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
        }

        #region ISequenceReader<TSimpleSequence> Members

        public List<TSimpleSequence> GetSequences()
        {
            List<TSimpleSequence> returnValue = new List<TSimpleSequence>();
            if (!this.hasRead)
            {
                foreach (String path in this.paths)
                {
                    List<TSimpleSequence> subList;
                    // This opens the stream with the default encoding, not ASCII as the other
                    // readers do.
                    // Disposed at the end of each pass, also when reading the file throws.
                    using StreamReader sr = new StreamReader(path);
                    FastaReader_Sequence<TSimpleSequence> f = new FastaReader_Sequence<TSimpleSequence>(sr, this.validator, this.ignoreInvalid);
                    f.SequencePrototype = this.template;
                    // AddRange copies the items out before the inner reader's reused list is
                    // cleared, so returnValue keeps them.
                    while ((subList = f.GetSequences()).Count > 0)
                    {
                        returnValue.AddRange(subList);
                        subList.Clear();
                    }
                    sr.Close();
                }
                this.hasRead = true;
            }
            return returnValue;
        }

        #endregion

        #region ISimpleSequenceReader Members

        public Bio.Seq.ISequence SequencePrototype
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
            }
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Nothing to release, because GetSequences disposes every stream it opens.
        /// </summary>
        public void Close()
        {
            
        }
        #endregion
    }
}
