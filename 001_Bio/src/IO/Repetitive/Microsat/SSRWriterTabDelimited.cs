using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Writes a list of SSRs in .txt in a tab-delimited way.
    /// </summary>
    /// <example>
    /// <code>
    /// //Create a stream writer and assume we have the SSRs from an ISSRFinder already
    ///StreamWriter sw = new StreamWriter("C:\\TEST.txt");
    ///SSRWriterTabDelimited swd = new SSRWriterTabDelimited(sw);
    ///
    /////Write the ssrs using the ISSRSearch object
    ///swd.WriteSSRs(searcher.SSR);
    ///
    ///sw.Close();
    /// </code>
    /// </example>
    public class SSRWriterTabDelimited : ISSRWriter
    {
        private StreamWriter sw;

        /// <summary>
        /// Create a new instance of SSRWriterTabDelimited
        /// </summary>
        /// <param name="sw">The streamwriter to use</param>
        public SSRWriterTabDelimited(StreamWriter sw)
        {
            this.sw = sw;
        }

        /// <summary>
        /// Writes the list of SSRs to the streamwriter
        /// </summary>
        /// <param name="ssrs">The list of SSRs to write to file</param>
        public void WriteSSRs(List<SSR> ssrs)
        {
            //Write header of new file
            sw.WriteLine("Seq_Name\tMotif\tMotif_Standardised\tSSR_Start\tSSR_End\tLength\tScore\tMismatches\tSearchMode\tSequence");

            //write the rest
            foreach (SSR item in ssrs)
            {
                // The ten columns match the header above and the ten fields SSRReaderTabDelimited
                // requires. Tabs in names are replaced so they cannot add columns; the other
                // fields are written as they are.
                sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}", 
                    item.ParentName.Replace('\t',' '),
                    item.Motif_Found,
                    item.Motif_FullyStandardized, 
                    item.Start,
                    item.End,
                    item.Length, 
                    item.Score,
                    item.Mismatches,
                    item.SearchMode.ToString(),
                    item.Sequence);
            }
        }

        /// <summary>
        /// Writes the OverallInfo to the file stream. 
        /// </summary>
        /// <param name="searchInfo">The OverallInfo object to write</param>
        public void WriteInfo(OverallInfo searchInfo)
        {
            // The "#" lines must follow the SSR rows; readers report the totals only after
            // reaching them.
            sw.WriteLine();
            sw.WriteLine("#Nucleotide count: {0}", searchInfo.nucleotideCount);     
            sw.WriteLine("#File count: {0}", searchInfo.fileCount);
            sw.WriteLine();            
        }
    }  
}
