/*
 * Holds two static, read-only jagged string arrays in a partial class.
 */
namespace Bio.Repetitive.Microsat
{
    public partial class TheMotifMatrix
    {
        public static readonly string[][] motifMatrix;

        public static readonly string[][] motifMatrixNoRC;
    }
}
