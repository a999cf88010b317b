namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Raised by BlastN every ProgressToReport queries with the number of queries done.
    /// </summary>
    public delegate void BlastNProgressReporter(int processedQueries);
}
