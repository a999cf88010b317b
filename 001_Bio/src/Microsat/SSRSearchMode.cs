namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Wether SSR search is externally done by sputnik or integrated search by one of... 
    /// ...the C#-search algorithms
    /// </summary>
    public enum SSRSearchMode
    {
        /// <summary>
        /// The tab reader matches these names as text, so renaming one makes older files read as
        /// Unknown.
        /// </summary>
        Sputnik, //SSRs are found with sputnik -- integrated SSR-Search is not done
        PerfectRepeats,
        PerfectLength,
        PerfectMISA,
        MisMatchVariablePenalty, //length-dependent penalization of Mismatches
        MisMatchFixedPenalty, //penalization is set by user input, mismatches increase the counter, as well as they are respektively penalized
        ModifiedSputnikI,
        ModifiedSputnikII,
        /// <summary>
        /// Assigned when a mode name in a file is not recognized.
        /// </summary>
        Unknown
    }

   
}
