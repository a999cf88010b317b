/*
 * Pairs a named sequence of quality values, stored as the characters of an ISequence, with a
 * parent name, region bounds and a validator. ToString prints each value's numeric character code,
 * separated by spaces, so codes 30, 40 and 12 print as "30 40 12".
 */
using System.Text;

namespace Bio.Seq
{
    public class QualitySequence:IPositionableSimpleSequence
    {
        public QualitySequence(string name, ISequence sequence)
        {
            this.name = name;
            this.sequence = sequence;
        }

        public QualitySequence(string name, string parentName, ISequence sequence, int? start, int? end)
        {
            this.name = name;
            this.parentName = parentName;
            this.sequence = sequence;
            this.start = start;
            this.end = end;
        }

        public string Name { get { return name; } set { name = value; } }
        /// <summary>
        /// Has no setter, so Length stays tied to the sequence given to the constructor.
        /// </summary>
        public ISequence Sequence { get { return sequence; } }
        public string Comment { get { return comment; } set { comment = value; } }
        public ISequenceValidator Validator{ get { return validator; } set { validator = value; } }

        /// <summary>
        /// A validator must be assigned first; with none set, the call throws
        /// NullReferenceException.
        /// </summary>
        public bool IsValid()
        {
            return validator.IsValid(sequence);
        }

        public long Length { get { return sequence.Length; } }

        public int? Start { get { return start; } set { start = value; } }
        public int? End { get { return end; } set { end = value; } }

        public bool? IsRoot { get { return isRoot; } set { isRoot = value; } }
        public string ParentName { get { return parentName; } set { parentName = value; } }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // No separator is written after the last value, and an empty sequence gives an empty
            // string.
            for (int i = 0; i < sequence.Length; i++)
            {
                sb.Append((int)sequence[i]);
                if (i < sequence.Length - 1) sb.Append(' ');
            }

            return sb.ToString();
        }

        private ISequence sequence;
        private string name;
        private string parentName;
        private string comment;

        private ISequenceValidator validator;

        private bool? isRoot;
        private int? start;
        private int? end;
    }

}
