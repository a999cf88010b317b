using System.Collections.Generic;
using Bio.Repetitive.Microsat;
using Bio.IO.Repetitive.Microsat;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Microsat
{
    /// <summary>
    /// Implementation of a Sputnik-file-writer for SSR-data.
    /// </summary>
    public class SSRWriterModifiedSputnik1 : ISSRWriter
    {
        StreamWriter sw;

        public SSRWriterModifiedSputnik1(StreamWriter sw)
        {
            this.sw = sw;
        }

        /// <summary>
        /// Writes SSR-data into a Sputnik file
        /// </summary>
        /// <param name="ssrs">SSRs to be written</param>
        public void WriteSSRs(List<SSR> ssrs)
        {
            string repeatType;
            string overviewSSR;
            string s;

            foreach (SSR ssr in ssrs)
            {
                repeatType = "";
                // Motif lengths outside 1 to 6 give an empty type prefix.
                switch (ssr.MotifLength)
                {
                    case 1: repeatType = "mono"; break;
                    case 2: repeatType = "di"; break;
                    case 3: repeatType = "tri"; break;
                    case 4: repeatType = "tetra"; break;
                    case 5: repeatType = "penta"; break;
                    case 6: repeatType = "hexa"; break;
                }
                overviewSSR = '>' + ssr.ParentName;
                // The score is written less the motif length; the reader adds it back. The motif
                // follows "unit" as the line's last field.
                s = repeatType + "nucleotide " + ssr.Start + " : " + ssr.End + " -- length " + ssr.Length + " score " + (ssr.Score - ssr.MotifLength) + " unit " + ssr.Motif_FullyStandardized ;
                sw.WriteLine(overviewSSR);
                sw.WriteLine(s);
                sw.WriteLine(ssr.Sequence);
            }
        }

        /// <summary>
        /// Does nothing, since information about search-settings and -results...
        /// ...are not preserved by Sputnik-File
        /// </summary>
        public void WriteInfo(OverallInfo searchInfo) {  }
    }
}
