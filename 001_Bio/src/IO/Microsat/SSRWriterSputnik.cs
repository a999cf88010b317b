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
    public class SSRWriterSputnik : ISSRWriter
    {
        StreamWriter sw;

        public SSRWriterSputnik(StreamWriter sw)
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
                // Motif lengths outside 1 to 6 leave the type empty, so the reader finds no motif
                // length.
                switch (ssr.MotifLength)
                {
                    case 1: repeatType = "single "; break;
                    case 2: repeatType = "di"; break;
                    case 3: repeatType = "tri"; break;
                    case 4: repeatType = "tetra"; break;
                    case 5: repeatType = "penta"; break;
                    case 6: repeatType = "hexa"; break;
                }
                overviewSSR = '>' + ssr.ParentName;
                // Each mismatch is taken to cost 6 points: length 30, motif 2, 2 mismatches gives
                // score 16.
                s = repeatType + "nucleotide " + ssr.Start + " : " + ssr.End + " -- length " + ssr.Length + " score " + (ssr.Length - (ssr.MotifLength + (ssr.Mismatches * 6)));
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
