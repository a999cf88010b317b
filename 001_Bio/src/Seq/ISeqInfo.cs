namespace Bio.Seq
{
    /// <summary>
    /// The information about a sequence without its residues; validators test for INucSeqInfo.
    /// </summary>
    public interface ISeqInfo
    {
    }
}
