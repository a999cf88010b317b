namespace Bio.Repetitive.Microsat
{
    /// <summary>
    /// Enumaration of SSR-file-types supported
    /// </summary>
    public enum SSRFileMode
    {
        /// <summary>
        /// The file layouts each reader and writer handles.
        /// </summary>
        Sputnik, // Sputnik-SSR-Search-Resultfile
        GalteVio, // Output-file of GalteVio-Toolset
        TabDelimited, // Tab-delimited SSR-file format
        ModifiedSputnikI, // Sputnik-like format (unit instead of nucleotides)
        /// <summary>
        /// Tab-delimited lines, one per repeat.
        /// </summary>
        ModifiedSputnikII // Sputnik-like tab-delimited format
    }

 
}
