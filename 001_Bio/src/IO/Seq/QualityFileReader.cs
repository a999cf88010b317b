/*
 * Reads quality files in which each '>' name line is followed by lines of space-separated integer
 * scores, each stored as one byte of a sequence. A record is emitted when the next header arrives
 * or, after the loop, when input ends. The pending name is kept in a field, so a batch that fills
 * up at a header resumes with that record on the next call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// NOT THREADED
    /// </summary>
    public class QualityFileReader
    {
        private StreamReader sr;
        private string name;
        private int bufferSize = 5000;
        private ISequenceValidator validator = new SequenceValidator_AllValid();
        /// <summary>
        /// No constructor changes this, so a record the validator rejects always throws
        /// InvalidSequenceException.
        /// </summary>
        private bool ignoreInvalid = false;
        private ISequence seqTemplate = SequenceFactory.GetDefaultSequence();

        public QualityFileReader(StreamReader sr)
        {
            this.sr = sr;
        }

        public QualityFileReader(StreamReader sr, ISequenceValidator validator)
        {
            this.sr = sr;
            this.validator = validator;
        }

        public QualityFileReader(string path)
            : this(new StreamReader(path, System.Text.Encoding.ASCII))
        {
        }


        public QualityFileReader(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        public QualityFileReader(StreamReader sr, ISequenceValidator validator, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
            this.validator = validator;
        }



        public List<QualitySequence> GetSequences()
        {
            string l = "";
            List<QualitySequence> seqs = new List<QualitySequence>();

            ISequence nSeq = this.seqTemplate.NewSequence();

            // The batch limit can only be reached right after a header, when the new score buffer
            // is still empty, so stopping here loses no scores.
            while (seqs.Count < bufferSize && (l = this.sr.ReadLine()) != null)
            {
                l = l.Trim();
                if (l != "")
                {
                    if (l.StartsWith(">"))
                    {
                        if (name != "" && nSeq.Length != 0)
                        {
                            // Long records shrink the batch size for the rest of this reader's
                            // life: over 2,000,000 scores to 1, over 200,000 to at most 10.
                            if (nSeq.Length > 2000000 && bufferSize > 1)
                                bufferSize = 1;
                            else if (nSeq.Length > 200000 && bufferSize > 10)
                                bufferSize = 10;

                            if (this.validator.IsValid(nSeq))
                            {
                                seqs.Add(new QualitySequence(name, nSeq));
                            }
                            else
                            {
                                if (!ignoreInvalid)
                                {
                                    throw new InvalidSequenceException(validator);
                                }
                            }
                        }

                        this.name = l.Substring(1, l.Length - 1);
                        nSeq = this.seqTemplate.NewSequence();

                    }

                    else
                    {
                        // Runs of spaces produce empty entries, which are skipped; each value is
                        // cast to byte, keeping the low 8 bits, so 300 is stored as 44.
                        string[] qs = l.Split(' ');
                        for (int i = 0; i < qs.Length; i++)
                        {
                            if (qs[i] != "")
                                nSeq.Append((byte)Convert.ToInt32(qs[i]));
                        }
                    }
                }
            }

            // Emits the last record at the end of input; later calls start with an empty buffer
            // and return empty lists.
            if (this.name != "" && nSeq.Length != 0)
            {
                if (this.validator.IsValid(nSeq))
                {
                    seqs.Add(new QualitySequence(name, nSeq));
                }
                else
                {
                    if (!ignoreInvalid)
                    {
                        throw new InvalidSequenceException(validator);
                    }
                }
            }

            return seqs;
        }


        public ISequence SequencePrototype
        {
            get
            {
                return this.seqTemplate;
            }
            set
            {
                // A new prototype takes effect with the next GetSequences call, since the score
                // buffer is created there.
                this.seqTemplate = value;
            }
        }

        public void Close()
        {
            this.sr.Close();
        }
    }
}
