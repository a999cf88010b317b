using System.Collections.Generic;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Interface for Simple Sequence Repeat Search
    /// </summary>
    public interface ISSRSearcher
    {
        /// <summary>
        /// Finds all Simple Sequence Repeats in the given array of sequences.
        /// The result will be a sequence of SSRs
        /// </summary>
        List<SSR> GetSSR();
    }
}
