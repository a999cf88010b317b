using System.Collections.Generic;
using Bio.Repetitive.Microsat;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Interface, which has to be implemented, when different SSR-File-writers
    /// are supported....
    /// </summary>
    public interface ISSRWriter
    {
        /// <summary>
        /// Writes SSR-data into some sort of file
        /// </summary>
        /// <param name="ssrs">SSRs to be written</param>
        void WriteSSRs(List<SSR> ssrs);

        /// <summary>
        /// Writes the Overall Information about the Search...
        /// ...if not written and Mircosatellites are retrieved through...
        /// ...SSRSearcher-Class, overall information will be passed as well.
        /// </summary>
        void WriteInfo(OverallInfo searchInfo);
    }
}
