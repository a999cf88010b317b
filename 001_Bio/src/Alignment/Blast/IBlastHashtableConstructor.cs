using System.Collections.Generic;
using Bio.Seq;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Builds the word table of the database sequences that BlastN looks the query words up in.
    /// </summary>
    public interface IBlastHashtableConstructor
    {
        DNADictionary<List<BlastHashSeed>> GetBlastHashtable(List<NucleotideSequence> databaseSequences);
        DNADictionary<List<BlastHashSeed>> GetBlastHashtable(NucleotideSequence databaseSequence);
        int Wordsize { get; }
        /// <summary>
        /// Distance between the starts of two hashed words of a database sequence.
        /// </summary>
        int Stepsize { get; }
    }
}
