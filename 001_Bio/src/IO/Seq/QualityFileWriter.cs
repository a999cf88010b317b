/*
 * Writes quality sequences as a '>' name line, then each score as a decimal integer, 50 to a line
 * separated by single spaces, and a blank line after each record, the layout QualityFileReader
 * parses.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Not Threaded
    /// </summary>
    public class QualityFileWriter
    {
        private StreamWriter sw;

        public QualityFileWriter(string path) : this(new StreamWriter(path, false, System.Text.Encoding.ASCII)) { }

        /// <summary>
        /// Number of scores per line.
        /// </summary>
        private int leng = 50;

        public QualityFileWriter(StreamWriter sw)
        {
            this.sw = sw;
        }

        public void WriteSequences(List<QualitySequence> sequences)
        {
            foreach (QualitySequence seq in sequences)
            {
                int i = 0;
                ISequence scores = seq.Sequence;
                this.sw.WriteLine('>' + seq.Name);
                // 120 scores give lines of 50, 50 and 20; a count that is a multiple of 50,
                // including zero, ends with an empty score line.
                while (scores.Length >= i + leng)
                {
                    StringBuilder line = new StringBuilder("");
                    for (int j = 0; j < leng; j++)
                    {
                        // The cast to int writes the score's numeric value rather than a
                        // character.
                        line.Append((int)scores[i + j]);
                        if (j < leng - 1)
                            line.Append(' ');
                    }
                    this.sw.WriteLine(line.ToString());
                    i += leng;
                }
                StringBuilder sb = new StringBuilder();
                for (int j = 0; j < scores.Length - i; j++)
                {
                    sb.Append((int)scores[i + j]);
                    if (j < scores.Length - i - 1)
                        sb.Append(' ');
                }
                this.sw.WriteLine(sb.ToString());
                this.sw.WriteLine();//space between the sequences
            }
        }

        public void Close()
        {
            this.sw.Close();
        }
    }
}
