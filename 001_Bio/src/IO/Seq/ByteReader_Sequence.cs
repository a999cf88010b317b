/*
 * Reads records from a binary stream in batches and turns each into a TSimpleSequence built from
 * the sequence prototype. Each record is a name ended by byte 254, a comment ended by byte 254,
 * then sequence bytes ended by byte 255. GetSequences walks this format with the firstByte flag:
 * it reads the two header fields once per record and appends every other byte to the current
 * sequence. A batch only ends after a whole record, so between calls only the stream position, the
 * lowered bufferSize and the prototype carry over. The returned list is the reader's own field and
 * is cleared at the start of the next call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bio.Seq;
using System.IO;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Reads a byte encoded fasta file and
    /// reads as the specified <see cref="Bio.Seq.ISequence"/>
    /// </summary>
    public class ByteReader_Sequence<TSimpleSequence> : ISequenceReader<TSimpleSequence>
        where TSimpleSequence : Bio.Seq.ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {
        #region members
        private FileStream fs;
        private readonly Bio.Seq.ISequenceValidator validator;
        private readonly bool ignoreInvalid;
        /// <summary>
        /// Upper bound on records per batch. GetSequences lowers it for long sequences, and the
        /// lower value stays for all later calls.
        /// </summary>
        private int bufferSize= 5000;
        private TSimpleSequence templateSimpleSequence = new TSimpleSequence();
        private Bio.Seq.ISequence seqTemplate = Bio.Seq.SequenceFactory.GetDefaultSequence();
        /// <summary>
        /// Reused as the result of every GetSequences call, so a caller must copy what it needs
        /// before calling again.
        /// </summary>
        private List<TSimpleSequence> sequences;
        #endregion

        #region constructors

        public ByteReader_Sequence(string path, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
            : this(new FileStream(path, FileMode.Open, FileAccess.Read), validator, ignoreInvalid, bufferSize)
        { }
        public ByteReader_Sequence(FileStream fs, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
        {
            this.fs = fs;
            this.validator = validator;
            this.bufferSize = bufferSize;
            this.ignoreInvalid = ignoreInvalid;
            this.sequences = new List<TSimpleSequence>(bufferSize);
        }

        public ByteReader_Sequence(string path, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
            : this(new FileStream(path, FileMode.Open, FileAccess.Read), validator, ignoreInvalid)
        { }
        /// <summary>
        /// Leaves bufferSize at its initial 5000.
        /// </summary>
        public ByteReader_Sequence(FileStream fs, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
        {
            this.fs = fs;
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            this.sequences = new List<TSimpleSequence>(bufferSize);
        }

        #endregion constructors

        #region ISequenceReader<TSimpleSequence> Members
        public List<TSimpleSequence> GetSequences()
        {
            this.sequences.Clear();
            byte bufferbyte;
            string name = null;
            string comment = null;
            Bio.Seq.ISequence seq = this.seqTemplate.NewSequence();
            bool firstByte = true;
            while (this.sequences.Count < this.bufferSize)
            {
                
                // firstByte is true only at the start of a record, so the name and comment are
                // read once before any sequence bytes.
                if (firstByte)
                {
                    StringBuilder sb = new StringBuilder("");
                    int bufferbyte1;
                    int bufferbyte2=0;
                    // End of file at a record start ends the batch; once the stream is exhausted,
                    // every later call returns an empty list.
                    if ((bufferbyte1 = this.fs.ReadByte()) == -1 ){break;}
                    // A leading 254 is the name terminator itself, so the name is empty and the
                    // name loop is skipped.
                    if (bufferbyte1 ==254)
                    {
                        name = "";
                    }
                    else
                    {
                        // Each byte becomes the char with the same code; no text decoding is done.
                        sb.Append((char)bufferbyte1);
                        // This loop stops at 254 or at the end of file (-1), so a truncated name
                        // ends there. The comment loop below behaves the same way.
                        while((bufferbyte2 = this.fs.ReadByte()) !=254 && bufferbyte2 != -1)
                        {
                            sb.Append((char)bufferbyte2);
                        }
                    }

                    name = sb.ToString();
                    sb = new StringBuilder("");
                    while ((bufferbyte2 = this.fs.ReadByte()) != 254 && bufferbyte2 != -1)
                    {
                        sb.Append((char)bufferbyte2);
                    }
                    // An empty comment leaves comment null rather than empty.
                    if (sb.Length > 0)
                    {
                        comment = sb.ToString();
                    }
                    firstByte = false;
                }
                else
                {
                    // At end of file ReadByte returns -1, which this cast turns into 255 in the
                    // default unchecked context, so a last record without its 255 terminator is
                    // still completed.
                    bufferbyte =(byte)this.fs.ReadByte();
                    if (bufferbyte == 255)
                    {
                        // This check runs before validation, so an invalid long record also
                        // shrinks the batch. Example: with bufferSize 5000, a 300,000-byte
                        // sequence sets it to 10, and the loop ends once 10 records are held; a
                        // sequence over 2,000,000 sets it to 1, so from then on each call returns
                        // at most one record.
                        if (seq.Length > 2000000 && this.bufferSize>1)
                        {
                            this.bufferSize = 1;
                        }
                        else if (seq.Length > 200000 && this.bufferSize > 10)
                        {
                            this.bufferSize = 10;
                        }
                        //add the sequence to the list
                        if (validator.IsValid(seq))
                        {
                            // NewInstance on the template object builds the result from the name,
                            // comment and sequence; seq is replaced by a fresh sequence just
                            // below.
                            this.sequences.Add(this.templateSimpleSequence.NewInstance(name, comment, seq));
                        }
                        else
                        {
                            // With ignoreInvalid set, the record is dropped without notice and
                            // reading continues.
                            if (!this.ignoreInvalid)
                                throw new Bio.Seq.InvalidSequenceException(this.validator);
                        }
                        // Resetting here keeps this record's name and comment out of the next one.
                        name = null;
                        comment = null;
                        firstByte = true;
                        seq = this.seqTemplate.NewSequence();
                    }
                    else
                    {
                        seq.Append(bufferbyte);
                    }
                }
            }
            return this.sequences;
        }

        #endregion ISequenceReader<TSimpleSequence> Members

        #region ISimpleSequenceReader Members

        /// <summary>
        /// NewSequence clones this prototype for each record; a new value applies from the next
        /// GetSequences call.
        /// </summary>
        public Bio.Seq.ISequence SequencePrototype
        {
            get { return this.seqTemplate; }
            set { this.seqTemplate = value; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the stream, including one the caller passed in.
        /// </summary>
        public void Close()
        {
            this.fs.Close();
        }
        #endregion

    }
}
