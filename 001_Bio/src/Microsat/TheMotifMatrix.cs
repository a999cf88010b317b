/*
 * Holds two static, read-only jagged tables of short letter patterns, grouped by pattern length:
 * three-letter patterns in the first row, four-letter patterns in the next two rows and
 * five-letter patterns in the last four.
 */
namespace Bio.Microsat
{
    public partial class TheMotifMatrix
    {
        //array of motif shifts that keep the **** inframe in a coding region
        public static readonly string[][] motifMatrix = new[]
                        {
                        new[] {"TTN","TON","ONN","NTT","NTO"},                  //      motifLen = 3
                        new[] {"TTNN"},
                        new[] {"TTTN"},                                               //      motifLen = 4
                        new[] {"TTNNN"},
                        new[] {"TTTNN"},   
                        new[] {"TTTTN"},                                               //      motifLen = 5
                        new[] {"TTTTT"}                                                //      motifLen = 5
                        };

        /// <summary>
        /// Same rows as motifMatrix except the first, which keeps only its first three entries;
        /// readonly fixes only the array reference, so callers can still reassign rows or entries.
        /// </summary>
        public static readonly string[][] motifMatrixNoRC = new[]
                        {
                        new[] {"TTN","TON","ONN"},                                  //      motifLen = 3
                        new[] {"TTNN"},
                        new[] {"TTTN"},                                               //      motifLen = 4
                        new[] {"TTNNN"},
                        new[] {"TTTNN"},
                        new[] {"TTTTN"},                                               //      motifLen = 5
                        new[] {"TTTTT"}                                                //      motifLen = 5
                        };

        /// <summary>
        /// Has an empty body because every member is static, so no instance is needed to read
        /// either table.
        /// </summary>
        public TheMotifMatrix()
        {
        }
    }



} //end of namespace
