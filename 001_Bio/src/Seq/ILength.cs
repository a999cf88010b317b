/*
 * Anything whose size is given as a 64-bit count.
 */
namespace Bio.Seq
{
    public interface ILength
    {
        long Length { get; }
    }
}
