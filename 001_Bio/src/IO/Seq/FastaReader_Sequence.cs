/*
 * Parses FASTA text into TSimpleSequence objects, returning at most bufferSize records per
 * GetSequences call. Lines are trimmed: '>' starts a record, ';' lines form its comment, and any
 * other line is appended to a sequence cloned from the prototype. A record is completed when the
 * next header or the end of the stream is reached; it is then validated and passed to NewInstance
 * on a template object. Only the current name lives in a field, so a header read just as the batch
 * fills is kept, and its sequence lines are read on the next call. The returned list is reused and
 * cleared by that call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Reads fasta files and tries to convert them to the type you want, if not 
    /// able to convert one sequence, does throws an exception
    /// </summary>
    public class FastaReader_Sequence<TSimpleSequence> : ISequenceReader<TSimpleSequence> 
        where TSimpleSequence : Bio.Seq.ISimpleSequence, IFastaFileReadable<TSimpleSequence>, new()
    {
        #region members
        private StreamReader sr;
        private readonly Bio.Seq.ISequenceValidator validator;
        private readonly bool ignoreInvalid;
        private int bufferSize =5000;
        /// <summary>
        /// Name of the record in progress. It outlives a call, so a batch can end right after a
        /// header; an empty value means no record has started.
        /// </summary>
        private string name;
        private TSimpleSequence templateSimpleSequence =new TSimpleSequence();
        private Bio.Seq.ISequence seqTemplate =Bio.Seq.SequenceFactory.GetDefaultSequence();
        private List<TSimpleSequence> sequences;
        #endregion

        #region constructors

        public FastaReader_Sequence(string path, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
            : this(new StreamReader(path, Encoding.ASCII), validator, ignoreInvalid, bufferSize)
        { }
        public FastaReader_Sequence(StreamReader sr, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
        {
            this.sr = sr;
            this.validator = validator;
            this.bufferSize = bufferSize;
            this.ignoreInvalid = ignoreInvalid;
            this.name = "";
            this.sequences = new List<TSimpleSequence>(bufferSize);
        }

        public FastaReader_Sequence(string path, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
            : this(new StreamReader(path, Encoding.ASCII), validator, ignoreInvalid)
        { }
        /// <summary>
        /// bufferSize keeps its initial 5000 here.
        /// </summary>
        public FastaReader_Sequence(StreamReader sr, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
        {
            this.name = "";
            this.sr = sr;
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            this.sequences = new List<TSimpleSequence>(bufferSize);
        }

        #endregion constructors

        #region ISequenceReader<TSimpleSequence> Members
        public List<TSimpleSequence> GetSequences()
        {
            this.sequences.Clear();
            string line;
            // Stays null when a record has no ';' lines, and is reset with each header.
            string comment = null;
            Bio.Seq.ISequence seq = this.seqTemplate.NewSequence();
            while (this.sequences.Count < this.bufferSize && (line = sr.ReadLine()) != null)
            {
                line = line.Trim();

                if (line == "") continue;

                if (line.StartsWith(">"))
                {
                    // Records with an empty name (lines before the first header, or a bare '>') or
                    // without sequence lines are not emitted.
                    if (this.name != ""  && seq.Length != 0)
                    {
                        //code that adjusts the buffersize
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
                            this.sequences.Add(this.templateSimpleSequence.NewInstance(this.name, comment, seq));
                        }
                        else
                        {
                            if (!this.ignoreInvalid)
                                throw new Bio.Seq.InvalidSequenceException(this.validator);
                        }
                    }
                    this.name = line.Substring(1, line.Length - 1);
                    seq = this.seqTemplate.NewSequence();
                    comment = null;
                }
                else if (line.StartsWith(";"))
                {
                    comment = comment ?? "";
                    comment += line.Substring(1, line.Length - 1);
                }
                else
                {
                    // The trimmed line is appended as is, so residues keep their case and any
                    // non-residue characters reach the validator.
                    seq.Append(line);
                }
            }
            //Add also the last sequences
            if (this.name != "" &&  seq.Length != 0)
            {
                if (validator.IsValid(seq))
                {
                    this.sequences.Add(this.templateSimpleSequence.NewInstance(this.name, comment, seq));
                }
                else
                {
                    if (!this.ignoreInvalid)
                        throw new Bio.Seq.InvalidSequenceException(this.validator);
                }
            }

            
            return this.sequences;
        }

        #endregion ISequenceReader<TSimpleSequence> Members

        #region ISimpleSequenceReader Members

        /// <summary>
        /// NewSequence clones this prototype for every record; a new value applies from the next
        /// call.
        /// </summary>
        public Bio.Seq.ISequence SequencePrototype
        {
            get { return this.seqTemplate; }
            set { this.seqTemplate = value; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the reader, including one that was passed in.
        /// </summary>
        public void Close()
        {
            this.sr.Close();
        }
        #endregion
    }
}
