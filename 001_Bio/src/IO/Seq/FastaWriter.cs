/*
 * Writes sequences in FASTA form: a '>' name line, a ';' comment line when the comment is
 * non-empty, the residues in lines of 50, and a blank line after each record.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using Bio.Seq;


namespace Bio.IO.Seq
{
    /// <summary>
    /// This version of the Fasta Writer writes to a basestream.
    /// Not Threaded!!
    /// </summary>
    public class FastaWriter<TSimpleSequence> : ISequenceWriter<TSimpleSequence> where TSimpleSequence : ISimpleSequence
    {
        private StreamWriter sw;

        public FastaWriter(string path)
            : this(new StreamWriter(path, false, System.Text.Encoding.ASCII))
        {
        }

        public FastaWriter(StreamWriter sw)
        {
            this.sw = sw;
        }

        public void WriteSequences(List<TSimpleSequence> sequences)
        {
            foreach (TSimpleSequence seq in sequences)
            {
                int i = 0;
                ISequence s = seq.Sequence;
                this.sw.WriteLine('>' + seq.Name);
                if (seq.Comment != null && seq.Comment != "")
                {
                    this.sw.WriteLine(';' + seq.Comment);
                }

                // A 120-residue sequence gives lines of 50, 50 and 20; when the length is a
                // multiple of 50, including zero, the line written after the loop is empty.
                while (s.Length >= (i + 50))
                {
                    this.sw.WriteLine(s.ToString(i, 50));
                    i = i + 50;
                }
                this.sw.WriteLine(s.ToString(i, s.Length - i));
                this.sw.WriteLine();//space between the sequences
            }
        }

        public void Close()
        {
            this.sw.Close();
        }
    }
}
