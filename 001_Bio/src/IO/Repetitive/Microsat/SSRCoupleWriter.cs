using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Writes a list of SSR-Couples to a filestream
    /// </summary>
    public class SSRCoupleWriter
    {
        private StreamWriter sw;

        /// <summary>
        /// Create a new instance of SSRCoupleWriter
        /// </summary>
        /// <param name="sw">The streamwriter to use</param>
        public SSRCoupleWriter(StreamWriter sw)
        {
            this.sw = sw;
        }

        /// <summary>
        /// Writes the list of SSR-Couples to the streamwriter
        /// </summary>
        /// <param name="couples">The list of SSR-Couples to write to file</param>
        public void WriteCouples(List<SSRCouple> couples)
        {
            //Write header of new file
            sw.WriteLine("//");
            // The header lists the SSR columns once; each following pair of lines holds one
            // couple.
            sw.WriteLine("// SSR_Number:\t" + SSR.ToStringHeader());
            sw.WriteLine("//");
            sw.WriteLine();
            
            //write the rest
            foreach (SSRCouple item in couples)
            {
                // Lines tagged "1:" and "2:" are the markers SSRCoupleReader uses to rebuild each
                // couple, so the tags must stay as written.
                sw.WriteLine("1:\t" + item.First.ToString());
                // The extra space after the tab is harmless on reading, because the reader trims
                // each field.
                sw.WriteLine("2:\t " + item.Second.ToString());
            }

           
        }

        /// <summary>
        /// Writes the OverallInfo to the file stream. 
        /// </summary>
        /// <param name="info">The OverallInfo object to write</param>
        public void WriteInfo(OverallInfo info)
        {
            sw.WriteLine();
            // The "#" prefix and the "count:" text are what the readers search for when they
            // recover these totals.
            sw.WriteLine("#Nucleotide count: {0}", info.nucleotideCount);  
            sw.WriteLine("#File count: {0}", info.fileCount);
            sw.WriteLine();
        }     
    }
}
