/*
 * Reads several FASTA sources one after another as if they were one, handing out batches from a
 * FastaReader_Sequence built over the current stream. GetSequences asks the active reader for a
 * batch. An empty batch means that file is done: its stream is closed, fileNumber advances, and
 * NewReader wraps the next stream. Records never span files, each file starts again from the
 * configured bufferSize, and after the last file every call returns an empty list. All streams are
 * opened up front and are closed either as they are finished or by Close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Bio.Seq;

namespace Bio.IO.Seq.Misc
{
    public class FastaMultiFileReader_Sequence<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {
        ISequenceValidator validator;
        bool ignoreInvalid;
        StreamReader[] srs;
        /// <summary>
        /// Batch size given to each per-file reader; a reader's own lowering for long sequences
        /// lasts only for its file.
        /// </summary>
        int bufferSize = 5000;
        /// <summary>
        /// Index of the stream under activeReader; it equals srs.Length once every file is done.
        /// </summary>
        int fileNumber = 0;
        FastaReader_Sequence<TSimpleSequence> activeReader;
        ISequence template = SequenceFactory.GetDefaultSequence();

        public FastaMultiFileReader_Sequence(string[] paths, ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
        {
            if (paths.Length < 1)
            {
                throw new InvalidDataException("paths (string[] does not contain a valid path");
            }
            this.srs = new StreamReader[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                // Because every file is opened here, a missing path fails in the constructor,
                // before anything is read.
                this.srs[i] = new StreamReader(paths[i], System.Text.Encoding.ASCII);
            }
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            this.bufferSize = bufferSize;
            NewReader();
        }

        /// <summary>
        /// The reader takes over the caller's streams: GetSequences and Close close them.
        /// </summary>
        public FastaMultiFileReader_Sequence(StreamReader[] srs, ISequenceValidator validator, bool ignoreInvalid,int bufferSize)
        {
            if (srs.Length < 1)
            {
                throw new InvalidDataException("srs (StreamReader[]) does not contain a valid StreamReader");
            }
            this.srs = srs;
            this.validator = validator;

            this.ignoreInvalid = ignoreInvalid;
            this.bufferSize = bufferSize;
            NewReader();
        }

        public FastaMultiFileReader_Sequence(string[] paths, ISequenceValidator validator, bool ignoreInvalid)
        {
            if (paths.Length < 1)
            {
                throw new InvalidDataException("paths (string[] does not contain a valid path");
            }
            this.srs = new StreamReader[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                this.srs[i] = new StreamReader(paths[i], System.Text.Encoding.ASCII);
            }
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            NewReader();
        }
        public FastaMultiFileReader_Sequence(StreamReader[] srs, ISequenceValidator validator, bool ignoreInvalid)
        {
            if (srs.Length < 1)
            {
                throw new InvalidDataException("srs (StreamReader[]) does not contain a valid StreamReader");
            }
            this.srs = srs;
            
            this.validator = validator;
            this.bufferSize = 5000;
            this.ignoreInvalid = ignoreInvalid;
            NewReader();
        }


        #region ISequenceReader<TSimpleSequence> Members

        public List<TSimpleSequence> GetSequences()
        {
            List<TSimpleSequence> result;
            // After the last file every stream is closed, so later calls return empty at once.
            if (this.fileNumber >= this.srs.Length)
                return new List<TSimpleSequence>();
            // The inner reader returns an empty batch only at the end of its stream, so a file
            // with no records is passed over within the same call.
            while ((result = this.activeReader.GetSequences()).Count <1)
            {
                this.srs[this.fileNumber].Close();
                this.fileNumber++;
                if (this.fileNumber < this.srs.Length)
                {
                    NewReader();
                }
                else
                {
                    // fileNumber now equals srs.Length, which later calls check first.
                    return result;
                }
            }
            // The list belongs to the active reader and is cleared by the next call.
            return result;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Builds the reader for srs[fileNumber] with the current template; both callers keep
        /// fileNumber within range.
        /// </summary>
        private void NewReader()
        {
            this.activeReader = new FastaReader_Sequence<TSimpleSequence>(this.srs[this.fileNumber], this.validator, this.ignoreInvalid,bufferSize);
            this.activeReader.SequencePrototype = this.template;
        }

        #endregion

        #region ISimpleSequenceReader Members

        public ISequence SequencePrototype
        {
            get
            {
                return this.template;
            }
            set
            {
                this.template = value;
                // Also passed to the active reader; later readers get it through NewReader.
                this.activeReader.SequencePrototype = value;
            }
        }

        /// <summary>
        /// Closes the active stream and the streams for files not yet reached.
        /// </summary>
        public void Close()
        {
            // Streams before fileNumber were already closed by GetSequences.
            this.activeReader.Close();
            for (int i = this.fileNumber + 1; i < this.srs.Length; i++)
                this.srs[i].Close();
        }
        #endregion
    }
}
