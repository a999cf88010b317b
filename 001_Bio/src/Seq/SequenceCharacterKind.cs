namespace Bio.Seq
{
    /// <summary>
    /// The smallest alphabet that holds every character of a sequence.
    /// </summary>
    public enum SequenceCharacterKind
    {
        ATCG,
        ATUCGXN,
        ATUCGXNYRWSMKBDHV,
        InvalidChar
    }
}
