/*
 * Reads a FASTA file and cuts each record into overlapping chunks. Sequence lines are appended to
 * a buffer; when it reaches sequenceSize, AddChunk emits a chunk and restarts the buffer with that
 * chunk's tail. A '>' header or the end of the file emits whatever new residues remain. Because
 * bufferSize is 1, each GetSequences call returns at most one chunk, and name, comment, buffer,
 * chunk number and overlap stay in fields between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// NOT THREADED!!
    /// </summary>
    public class FastaReaderSequenceChopper<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {

        private const int bufferSize = 1;
        private readonly ISequenceValidator validator;
        private readonly bool ignoreInvalid;
        private StreamReader sr;
        private ISequence seqTemplate;
        private List<TSimpleSequence> sequences;
        private string name;
        private string comment;
        private ISequence sequence;
        /// <summary>
        /// The residues at the start of the buffer that were copied from the previous chunk; a
        /// buffer no longer than this holds nothing new, so no final chunk is emitted for it.
        /// </summary>
        private string previousOverhead;
        private readonly int sequenceSize;
        private readonly int overhead;
        /// <summary>
        /// Counts chunks within the current record; it is reset at each header and incremented
        /// before use, so suffixes start at 1.
        /// </summary>
        private int chunkNumber;
        private TSimpleSequence templateSimpleSequence;

        public FastaReaderSequenceChopper(
            string path,
            ISequenceValidator validator,
            bool ignoreInvalid,
            int sequenceSize,
            int overhead)
            : this(new StreamReader(path, System.Text.Encoding.ASCII), validator, ignoreInvalid, sequenceSize, overhead)
        {
        }

        public FastaReaderSequenceChopper(
            StreamReader sr,
            ISequenceValidator validator,
            bool ignoreInvalid,
            int sequenceSize,
            int overhead)
            : this()
        {
            this.sr = sr;
            this.ignoreInvalid = ignoreInvalid;
            this.validator = validator;
            this.sequences = new List<TSimpleSequence>(FastaReaderSequenceChopper<TSimpleSequence>.bufferSize);
            this.name = "";

            // The stride between chunk starts is sequenceSize - overhead, which must be positive.
            // With sequenceSize 10 and overhead 3, chunks start at 0, 7, 14 and so on, while
            // overhead 10 would rebuild the same full buffer and emit the same chunk over and
            // over.
            if (overhead >= sequenceSize)
            {
                throw new ArgumentOutOfRangeException("Overhead > Sequence size");
            }
            this.sequenceSize = sequenceSize;
            this.overhead = overhead;

        }

        /// <summary>
        /// Both public constructor chains run this first, to set an empty overlap, an instance used
        /// only to create chunks through NewInstance, and the default sequence type for the buffer.
        /// </summary>
        private FastaReaderSequenceChopper()
        {
            this.previousOverhead = "";
            this.templateSimpleSequence = new TSimpleSequence();
            this.seqTemplate = SequenceFactory.GetDefaultSequence();
            this.sequence = this.seqTemplate.NewSequence();
        }

        public FastaReaderSequenceChopper(
            string path,
            ISequenceValidator validator,
            bool ignoreInvalid)
            : this(new StreamReader(path, System.Text.Encoding.ASCII), validator, ignoreInvalid)
        {
        }

        public FastaReaderSequenceChopper(
            StreamReader sr,
            ISequenceValidator validator,
            bool ignoreInvalid)
            : this()
        {
            this.sr = sr;
            this.ignoreInvalid = ignoreInvalid;
            this.validator = validator;
            this.sequences = new List<TSimpleSequence>(FastaReaderSequenceChopper<TSimpleSequence>.bufferSize);
            this.name = "";

            ///default values
            this.sequenceSize = 50000000;
            this.overhead = 50;
        }


        /// <summary>
        /// Returns the next chunk of at most sequenceSize residues, named "name_1", "name_2" ... per
        /// record, and an empty list at the end of the file. Each chunk begins with the last
        /// overhead residues of the chunk before it, so chunk k of a record starts at
        /// k * (sequenceSize - overhead).
        /// </summary>
        public List<TSimpleSequence> GetSequences()
        {
            this.sequences.Clear();
            string line;
            while (this.sequences.Count < FastaReaderSequenceChopper<TSimpleSequence>.bufferSize)
            {
                // Checked before reading, because the rest carried over by AddChunk, as after one
                // very long line, can itself reach sequenceSize, so further chunks are cut without
                // reading more input.
                if (this.sequence.Length >= this.sequenceSize)
                {
                    this.AddChunk(this.sequenceSize);
                    continue;
                }
                if ((line = this.sr.ReadLine()) == null)
                {
                    //the last chunk of the last sequence
                    if (this.name != "" && this.sequence.Length > this.previousOverhead.Length)
                    {
                        this.AddChunk(this.sequence.Length);
                    }
                    // Clearing the name makes calls after the end of the file return empty lists
                    // instead of repeating the last chunk.
                    this.name = "";
                    break;
                }
                line = line.Trim();

                if (line == "") continue;

                if (line.StartsWith(">"))
                {
                    //the last chunk of the previous sequence; a rest that is only overhead is already in the chunk before
                    if (this.name != "" && this.sequence.Length > this.previousOverhead.Length)
                    {
                        this.AddChunk(this.sequence.Length);
                    }
                    this.name = line.Substring(1, line.Length - 1);
                    this.comment = null;
                    this.chunkNumber = 0;
                    this.previousOverhead = "";
                    this.sequence = this.seqTemplate.NewSequence();
                }
                else if (line.StartsWith(";"))
                {
                    // Several ';' lines are joined with no separator.
                    this.comment = this.comment ?? "";
                    this.comment += line.Substring(1, line.Length - 1);
                }
                else
                {
                    this.sequence.Append(line);
                }
            }
            return this.sequences;
        }

        /// <summary>
        /// Cuts the first chunkSize residues off the buffer as a chunk and starts the buffer again
        /// with the chunk's last overhead residues and the rest.
        /// </summary>
        private void AddChunk(int chunkSize)
        {
            // Example with sequenceSize 10 and overhead 3: a buffer ABCDEFGHIJKL gives chunk
            // ABCDEFGHIJ and rest KL, so the new buffer is HIJKL. At the record's end HIJKL is
            // emitted, since 5 exceeds the 3 overlap residues.
            ISequence chunk = this.sequence.SubSequence(0, chunkSize);
            string rest = this.sequence.ToString(chunkSize, this.sequence.Length - chunkSize);
            // For a final chunk shorter than overhead, the overlap is limited to the chunk's
            // length.
            int kept = Math.Min(this.overhead, chunkSize);
            this.previousOverhead = chunk.ToString(chunkSize - kept, kept);
            this.sequence = this.seqTemplate.NewSequence(this.previousOverhead);
            this.sequence.Append(rest);
            this.chunkNumber++;

            // Validation happens after the buffer and chunk number have moved on, so a dropped
            // chunk leaves a gap in the numbering and an exception leaves the reader past that
            // chunk.
            if (this.validator.IsValid(chunk))
            {
                this.sequences.Add(this.templateSimpleSequence.NewInstance(this.name + "_" + this.chunkNumber, this.comment, chunk));
            }
            else if (!this.ignoreInvalid)
            {
                throw new InvalidSequenceException(this.validator);
            }
        }

        public ISequence SequencePrototype
        {
            get
            {
                return this.seqTemplate;
            }
            set
            {
                this.seqTemplate = value;
                // Assigning a prototype replaces the buffer with an empty one, discarding residues
                // buffered so far, so it belongs before the first read.
                this.sequence = this.seqTemplate.NewSequence();
            }
        }



        public void Close()
        {
            this.sr.Close();
        }

    }
}
