using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.IO.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Microsat
{
    /// <summary>
    /// Implementation of a tab-delimited file-writer for SSR-data.
    /// </summary>
    public class SSRWriterTabDelimited : ISSRWriter
    {
        StreamWriter sw;

        /// <summary>
        /// Creates a tab-delimited SSR-writer
        /// </summary>
        /// <param name="sw">The stream, where the SSRs are written to</param>
        public SSRWriterTabDelimited(StreamWriter sw)
        {
            this.sw = sw;
        }

        /// <summary>
        /// Writes the overall information about the search
        /// </summary>
        public void WriteInfo(OverallInfo searchInfo)
        {
            sw.WriteLine();
            sw.WriteLine("#Nucleotide count: {0}", searchInfo.nucleotideCount);
            sw.WriteLine("#File count: {0}", searchInfo.fileCount);
            sw.WriteLine();
        }

        /// <summary>
        /// Writes SSR the information into the stream in a tab-delimited manner
        /// </summary>
        /// <param name="ssrs">SSRs to be written</param>
        public void WriteSSRs(List<SSR> ssrs)
        {
            // Headline when opening the file
            sw.WriteLine("Seq_Name\tMotif\tMotif_Standardised\tSSR_Start\tSSR_End\tLength\tScore\tMismatches\tSearchMode\tSequence");

            // Content
            foreach (SSR ssr in ssrs)
            {
                // Ten columns in this order; the reader rejects lines without exactly ten fields.
                sw.WriteLine(string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}",
                                                ssr.ParentName.Replace('\t', ' '), // Tab is a seperator in this format
                                                ssr.Motif_Found,
                                                ssr.Motif_FullyStandardized,
                                                ssr.Start,
                                                ssr.End,
                                                ssr.Length,
                                                ssr.Score,
                                                ssr.Mismatches,
                                                ssr.SearchMode,
                                                ssr.Sequence));
            }
        }
    }
}
