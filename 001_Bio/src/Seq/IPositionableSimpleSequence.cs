/*
 * Combines a named simple sequence with placement on a parent, adding nothing.
 */
namespace Bio.Seq
{
    public interface IPositionableSimpleSequence : ISimpleSequence, IPositionable
    {
    }
}
