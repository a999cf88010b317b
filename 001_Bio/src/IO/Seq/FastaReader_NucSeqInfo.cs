/*
 * Scans FASTA text and, instead of keeping residues, builds a NucSeqInfo per record with its name,
 * comment and length. When fullDetails is on, it also counts each base, the ambiguity codes and
 * other characters, and notes whether any letter was lowercase. GetSequences reads trimmed lines
 * until it holds bufferSize records or the stream ends; each header line closes the record in the
 * nsi field and starts a new one. Because nsi is a field, a header read just as the batch fills
 * stays pending, and the next call continues that record. Records with an empty name or no
 * sequence lines are dropped, and the returned list is reused and cleared by the next call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Bio.IO.Seq
{
    public class FastaReader_NucSeqInfo : INucSeqInfoReader
    {
        #region members
        private StreamReader sr;
        private readonly Bio.Seq.ISequenceValidator validator;
        private readonly bool ignoreInvalid;
        private List<Bio.Seq.INucSeqInfo> sequences;
        /// <summary>
        /// Maximum number of records per call; unlike the Sequence readers, this reader never
        /// lowers it.
        /// </summary>
        private int bufferSize = 5000;
        /// <summary>
        /// Record being built. It persists between calls, and an empty Name means no record has
        /// started.
        /// </summary>
        private Bio.Seq.INucSeqInfo nsi = new Bio.Seq.NucSeqInfo("");
        /// <summary>
        /// When false, only name, comment and length are filled in, and IsUpper is set to null.
        /// </summary>
        private bool fullDetails = true;
        #endregion members

        #region constructors
        /// <summary>
        /// The constructors without a validator pass SequenceValidator_AllValid with ignoreInvalid
        /// false and then turn fullDetails off, so their results carry only name, comment and
        /// length.
        /// </summary>
        public FastaReader_NucSeqInfo(string path)
            : this(path, new Bio.Seq.SequenceValidator_AllValid(), false)
        {
            this.fullDetails = false;
        }
        public FastaReader_NucSeqInfo(StreamReader sr)
            : this(sr, new Bio.Seq.SequenceValidator_AllValid(), false)
        {
            this.fullDetails = false;
        }
        public FastaReader_NucSeqInfo(string path, int bufferSize)
            : this(path, new Bio.Seq.SequenceValidator_AllValid(), false, bufferSize)
        {
            this.fullDetails = false;
        }
        public FastaReader_NucSeqInfo(StreamReader sr, int bufferSize)
            : this(sr, new Bio.Seq.SequenceValidator_AllValid(), false, bufferSize)
        {
            this.fullDetails = false;
        }
        public FastaReader_NucSeqInfo(string path, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
            : this(new StreamReader(path, Encoding.ASCII), validator, ignoreInvalid, bufferSize)
        { }
        public FastaReader_NucSeqInfo(StreamReader sr, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid, int bufferSize)
            : this()
        {
            this.sr = sr;
            this.validator = validator;
            this.bufferSize = bufferSize;
            this.ignoreInvalid = ignoreInvalid;
            this.sequences = new List<Bio.Seq.INucSeqInfo>(bufferSize);
        }
        /// <summary>
        /// Does nothing itself; chaining to it still runs the field initializers.
        /// </summary>
        private FastaReader_NucSeqInfo(){}
        public FastaReader_NucSeqInfo(string path, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
            : this(new StreamReader(path, Encoding.ASCII), validator, ignoreInvalid)
        { }
        public FastaReader_NucSeqInfo(StreamReader sr, Bio.Seq.ISequenceValidator validator, bool ignoreInvalid)
            :this()
        {
            this.sr = sr;
            this.validator = validator;
            this.ignoreInvalid = ignoreInvalid;
            this.bufferSize = 5000;
            this.sequences = new List<Bio.Seq.INucSeqInfo>(bufferSize);
        }
        #endregion constructors

        #region ISeqInfoReader.Members
        public List<Bio.Seq.INucSeqInfo> GetSequences()
        {
            this.sequences.Clear();
            string line;
            // Empty, not null, also for a record whose header ended the previous batch.
            string comment = "";
            // The count is tested before ReadLine, so no line is consumed once the batch is full.
            while (this.sequences.Count < this.bufferSize && (line = this.sr.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank and whitespace-only lines are skipped everywhere, including inside a
                // record.
                if (line == "") continue;

                if (line.StartsWith(">"))
                {
                    // A record is emitted only with a non-empty name and at least one sequence
                    // character. Lines before the first header, a bare '>' record and a header
                    // without sequence lines are all discarded.
                    if (this.nsi.Name != "" && this.nsi.Length != 0)
                    {
                        this.nsi.Comment = comment;
                        if (validator.IsValid(this.nsi))
                        {
                            this.sequences.Add(this.nsi.Copy());
                        }
                        else
                        {
                            if (!this.ignoreInvalid)
                                throw new Bio.Seq.InvalidSequenceException(this.validator);
                        }
                    }
                    // The name is the header after '>', already trimmed at both ends. IsUpper
                    // starts true, and only a lowercase residue clears it.
                    this.nsi = new Bio.Seq.NucSeqInfo(line.Substring(1, line.Length - 1));
                    this.nsi.IsUpper = true;
                    comment = "";
                }
                else if (line.StartsWith(";"))
                {
                    // Comment lines are joined with no separator, so ';a' then ';b' give "ab".
                    comment = comment ?? "";
                    comment += line.Substring(1, line.Length - 1);
                }
                else
                {
                    // Length counts every character of the trimmed line, valid or not, so with
                    // fullDetails on it equals the sum of all the counters.
                    this.nsi.Length += line.Length;
                    if (this.fullDetails)
                    {
                        for (int i = 0; i < line.Length; i++)
                        {
                            // Example: "ACgtN-" adds 6 to Length, adds one each to Count_A,
                            // Count_C, Count_G, Count_T, Count_N and Count_Invalid, and sets
                            // IsUpper to false.
                            char c = line[i];
                            if (char.IsLower(c)) this.nsi.IsUpper = false;
                            switch (c)
                            {
                                case 'A':
                                case 'a':
                                    this.nsi.Count_A++;
                                    break;
                                case 'T':
                                case 't':
                                    this.nsi.Count_T++;
                                    break;
                                case 'C':
                                case 'c':
                                    this.nsi.Count_C++;
                                    break;
                                case 'G':
                                case 'g':
                                    this.nsi.Count_G++;
                                    break;
                                case 'U':
                                case 'u':
                                    this.nsi.Count_U++;
                                    break;
                                case 'N':
                                case 'n':
                                    this.nsi.Count_N++;
                                    break;
                                // The IUPAC ambiguity codes other than N share one counter; gaps,
                                // digits and any other character fall to Count_Invalid.
                                case 'B':
                                case 'D':
                                case 'H':
                                case 'K':
                                case 'M':
                                case 'R':
                                case 'S':
                                case 'V':
                                case 'W':
                                case 'Y':
                                case 'b':
                                case 'd':
                                case 'h':
                                case 'k':
                                case 'm':
                                case 'r':
                                case 's':
                                case 'v':
                                case 'w':
                                case 'y':
                                    this.nsi.Count_Special++;
                                    break;
                                default:
                                    this.nsi.Count_Invalid++;
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Without counting, case is unknown, so IsUpper is null.
                        this.nsi.IsUpper = null;
                    }
                }
            }
            //Add also the last sequences
            if (this.nsi.Name != "" &&this.nsi.Length != 0)
            {
                this.nsi.Comment = comment;
                if (validator.IsValid(this.nsi))
                {
                    this.sequences.Add(this.nsi.Copy());
                }
                else
                {
                    if(!this.ignoreInvalid)
                        throw new Bio.Seq.InvalidSequenceException(this.validator);
                }
                this.nsi = new Bio.Seq.NucSeqInfo("");
            }
            return this.sequences;
        }
        #endregion ISeqInfoReader.Members

        #region IDisposable Members

        /// <summary>
        /// Closes the reader, including one the caller passed in.
        /// </summary>
        public void Close()
        {
            this.sr.Close();
        }
        #endregion
    }
}
