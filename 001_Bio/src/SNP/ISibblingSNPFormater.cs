namespace Bio.SNP
{
    /// <summary>
    /// Formats the SNPs of one gene as a line of a table, with the matching header.
    /// </summary>
    public interface ISibblingSNPFormater
    {
        string GetFormated(SibblingSNPs ss);

        string GetHeader();
    }
}
