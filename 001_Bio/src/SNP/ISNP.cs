namespace Bio.SNP
{
    /// <summary>
    /// A difference between a database and a query sequence at one site.
    /// </summary>
    public interface ISNP
    {
    }
}
