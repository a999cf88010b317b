namespace Bio.Seq
{
    /// <summary>
    /// A named sequence with an optional comment, as read from or written to a FASTA file.
    /// </summary>
    public interface ISimpleSequence : ILength
    {
        string Name { get; set; }
        string Comment { get; set; }
        ISequence Sequence { get; }
        ISequenceValidator Validator { get; set; }
        bool IsValid();
    }
}
