namespace Bio.SNP
{
    /// <summary>
    /// Formats one SNP site as a line of a table, with the matching header.
    /// </summary>
    public interface ISNPSiteFormater
    {
        string GetFormated(SNPSite ss);

        string GetHeader();
    }
}
