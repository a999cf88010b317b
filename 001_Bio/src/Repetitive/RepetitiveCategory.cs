namespace Bio.Repetitive
{
    /// <summary>
    /// How over-represented the word at a position of a LogRepetitiveSequence is, by the
    /// boundaries of RepetitiveCategoryBoundaries; Invalid marks a position without a score.
    /// </summary>
    public enum RepetitiveCategory
    {
        None,
        Low,
        Medium,
        High,
        Extreme,
        Invalid
    }
}
