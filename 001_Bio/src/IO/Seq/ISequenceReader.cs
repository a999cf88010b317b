using System.Collections.Generic;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Reads sequences batch by batch; an empty list means the end.
    /// </summary>
    public interface ISequenceReader<T>
    {
        List<T> GetSequences();
        Bio.Seq.ISequence SequencePrototype { get; set; }
        void Close();
    }
}
