using System;
using System.IO;
using Bio.IO.Repetitive.Microsat;
using Bio.Seq;

namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// SSR file formats by extension, and motif standardization.
    /// </summary>
    public static class SSRUtility
    {
        /// <summary>
        /// .sciRo, .td, .sput, .m1sput and .m2sput, in any case; any other extension throws.
        /// </summary>
        /// <param name="extension">The extension with its dot, as Path.GetExtension gives it.</param>
        public static SSRFileMode GetSSRFileModeFromExtension(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case ".sciro":
                    return SSRFileMode.GalteVio;
                case ".td":
                    return SSRFileMode.TabDelimited;
                case ".sput":
                    return SSRFileMode.Sputnik;
                case ".m1sput":
                    return SSRFileMode.ModifiedSputnikI;
                case ".m2sput":
                    return SSRFileMode.ModifiedSputnikII;
                default:
                    throw new ArgumentException("Unknown SSR file extension '" + extension + "'; use .sciRo, .td, .sput, .m1sput or .m2sput");
            }
        }

        /// <summary>
        /// The writer of the given format over the given stream writer.
        /// </summary>
        public static ISSRWriter SSRWriterFactory(SSRFileMode fileMode, StreamWriter sw)
        {
            switch (fileMode)
            {
                case SSRFileMode.GalteVio:
                    return new SSRWriterGalteVio(sw);
                case SSRFileMode.TabDelimited:
                    return new SSRWriterTabDelimited(sw);
                case SSRFileMode.Sputnik:
                    return new SSRWriterSputnik(sw);
                case SSRFileMode.ModifiedSputnikI:
                    return new SSRWriterModifiedSputnik1(sw);
                case SSRFileMode.ModifiedSputnikII:
                    return new SSRWriterModifiedSputnik2(sw);
                default:
                    throw new ArgumentException("No SSR writer for file mode " + fileMode);
            }
        }

        /// <summary>
        /// The alphabetically first of all rotations of the motif and of its reverse complement,
        /// in upper case: CA, AC, TG and GT all give AC.
        /// </summary>
        public static string FullyStandardizeMotif(string motif)
        {
            string sense = PartiallyStandardizeMotif(motif);
            string antisense = PartiallyStandardizeMotif(NucleotideSequenceUtility.GetReverseComplement(motif));

            return string.CompareOrdinal(sense, antisense) <= 0 ? sense : antisense;
        }

        /// <summary>
        /// The alphabetically first of all rotations of the motif, in upper case: CA gives AC,
        /// TG gives GT.
        /// </summary>
        public static string PartiallyStandardizeMotif(string motif)
        {
            string upper = motif.ToUpperInvariant();
            string first = upper;

            for (int shift = 1; shift < upper.Length; shift++)
            {
                string rotation = upper.Substring(shift) + upper.Substring(0, shift);
                if (string.CompareOrdinal(rotation, first) < 0)
                {
                    first = rotation;
                }
            }

            return first;
        }
    }
}
