namespace Bio.IO.Seq
{
    /// <summary>
    /// A sequence type the readers can make from a record's name, comment and residues.
    /// </summary>
    public interface IFastaFileReadable<T>
    {
        T NewInstance(string name, string comment, Bio.Seq.ISequence sequence);
    }
}
