using System.Collections.Generic;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Chooses from the word hits of a query the seeds that BlastN extends to alignments.
    /// </summary>
    public interface IBlastSeedProcessor
    {
        List<BlastSeed> GetSeeds(List<BlastSeed> seeds);
    }
}
