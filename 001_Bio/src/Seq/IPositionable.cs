namespace Bio.Seq
{
    /// <summary>
    /// Something placed on a parent sequence, from Start to End.
    /// </summary>
    public interface IPositionable
    {
        int? Start { get; set; }
        int? End { get; set; }
        bool? IsRoot { get; set; }
        string ParentName { get; set; }
    }
}
