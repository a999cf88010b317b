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
    public class SSRWriterModifiedSputnik2 : ISSRWriter
    {

        StreamWriter sw;

        public SSRWriterModifiedSputnik2(StreamWriter sw)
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

            // Lines starting with '#' are skipped by the reader, so this header is never parsed.
            sw.WriteLine("#");
            sw.WriteLine("# SEQID--REP_TYPE--SSRSTART--SSREND--SSRLEN--SCORE--MOTIF--SSR_SEQ");
            sw.WriteLine("#");
            sw.WriteLine();

            foreach (SSR ssr in ssrs)
            {
                repeatType = "";
                switch (ssr.MotifLength)
                {
                    case 1: repeatType = "mono"; break;
                    case 2: repeatType = "di"; break;
                    case 3: repeatType = "tri"; break;
                    case 4: repeatType = "tetra"; break;
                    case 5: repeatType = "penta"; break;
                    case 6: repeatType = "hexa"; break;
                }
                // Tab separated fields in the reader's column order; score is written less the
                // motif length.
                overviewSSR = string.Format("{0}\t{1}nucleotide\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", ssr.ParentName, repeatType, ssr.Start,ssr.End, ssr.Length, ssr.Score - ssr.MotifLength, ssr.Motif_FullyStandardized,ssr.Sequence);
                sw.WriteLine(overviewSSR);
            }
        }

        /// <summary>
        /// Does nothing, since information about search-settings and -results...
        /// ...are not preserved by Sputnik-File
        /// </summary>
        public void WriteInfo(OverallInfo searchInfo) { }
    }
}
