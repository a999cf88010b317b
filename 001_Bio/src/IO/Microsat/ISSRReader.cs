using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Repetitive.Microsat;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat
{
    /// <summary>
    /// Interface, which has to be implemented, when different SSR-File-types
    /// are supported....
    /// </summary>
    public interface ISSRReader
    {
        /// <summary>
        /// Reads some SSRs from an SSR file
        /// </summary>
        /// <returns>Buffersize many SSRs</returns>
        List<SSR> ReadSSRs();

        /// <summary>
        /// Indicates, wether all general information about the search...
        /// ...have been extracted from the SSR-File
        /// </summary>
        bool IsInfoReady { get; }

        /// <summary>
        /// Returns The general information about what has been searched for in the input-sequence
        /// May throw an ArgumentException, if the property IsInfoReady is false!
        /// </summary>
        OverallInfo ReadInfo();
    }
}
