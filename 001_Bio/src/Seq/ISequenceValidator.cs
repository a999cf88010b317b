/*
 * Checks a whole sequence, a sequence summary or one character.
 */
namespace Bio.Seq
{
    public interface ISequenceValidator
    {
        bool IsValid(ISequence sequence);
        bool IsValid(ISeqInfo sequenceInfo);
        bool IsValid(char c);
    }
}
