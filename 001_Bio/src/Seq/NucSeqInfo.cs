/*
 * Holds the composition of one or more nucleotide sequences: per-letter counts, total length and a
 * sequence count, plus name, parent, position and case metadata. Callers fill the counts;
 * NucleotideSequence_Base.ExtractNucSeqInfo builds one in a single pass. Derived totals such as
 * Count_CG and GC_Percent are recomputed from the counters on each read. Sum, also reached through
 * operator +, merges two summaries into a new one. Counts, lengths and sequence counts add up,
 * names are concatenated, and each other piece of metadata survives only when both sides agree.
 */
using System;
using System.Collections.Generic;

namespace Bio.Seq
{
    public class NucSeqInfo:INucSeqInfo 
    {

        public NucSeqInfo()
        {

        }

        public NucSeqInfo(string name)
        {
            Name = name;
        }

        public NucSeqInfo(string name, string comment):this(name)
        {
            this.comment = comment;
        }

        public NucSeqInfo(string parentName, int startPosition, int endPosition)
        {
            this.parentName = parentName;
            start = startPosition;
            end = endPosition;
        }

        public NucSeqInfo(string parentName, int? startPosition, int? endPosition)
        {
            this.parentName = parentName;
            end = endPosition;
            start = startPosition;
        }

        public NucSeqInfo(string name, string parentName, int? startPosition, int? endPosition)
            : this(parentName, startPosition, endPosition)
        {
            Name = name;
        }

        public NucSeqInfo(string name, string parentName,  int startPosition, int endPosition)
            :this(parentName, startPosition, endPosition)
        {
            Name = name;
        }

        public NucSeqInfo(string name, string parentName, string comment, int startPosition, int endPosition)
            :
            this(name, parentName, startPosition, endPosition)
        {
            this.comment = comment;
        }

        public NucSeqInfo(string name, string parentName, string comment, int? startPosition, int? endPosition)
            :
            this(name, parentName, startPosition, endPosition)
        {
            this.comment = comment;
        }

        /// <summary>
        /// Name is the first entry of Names, or null when there is none. The setter only starts a
        /// new list when Names is null or empty, so once a name is present, later assignments are
        /// ignored. To rename, replace Names.
        /// </summary>
        public string Name
        {
            get
            {
                if (names != null && names.Count > 0)
                    return names[0];

                return null;
            }
            set
            {
                if (names == null || names.Count == 0)
                {
                    names = new List<string>();
                    names.Add(value);
                }
            }
        }
        public List<string> Names { get { return names; } set { names = value; } }
        public string ParentName { get { return parentName; } set { parentName = value; } }
        public bool? IsRoot { get { return isRoot; } set { isRoot = value; } }
        /// <summary>
        /// Defaults to 1 through fileCount, so each fresh summary counts as one sequence, and Sum
        /// over two fresh summaries gives 2.
        /// </summary>
        public int SequenceCount { get { return fileCount; } set { fileCount = value; } }

        public int? Start { get { return start; } set { start = value; } }
        public int? End { get { return end; } set { end = value; } }

        public ISequenceValidator Validator { get { return validator; } set { validator = value; } }
        public string Comment { get { return comment; } set { comment = value; } }

        /// <summary>
        /// Throws ArgumentNullException when no validator is set. Otherwise the validator judges
        /// this summary object itself, not any sequence data.
        /// </summary>
        public bool IsValid()
        {
                
            if (validator == null)
                throw new ArgumentNullException("NucSeqInfo.IsValid; No validator has been specified");

            return validator.IsValid(this);
        }

        public bool? IsUpper { get { return isUpper; } set { isUpper = value; } }

        public int Count_C { get { return c; } set { c = value; } }
        public int Count_G { get { return g; } set { g = value; } }
        public int Count_N { get { return n; } set { n = value; } }
        public int Count_U { get { return u; } set { u = value; } }
        public int Count_A { get { return a; } set { a = value; } }
        public int Count_T { get { return t; } set { t = value; } }
        public int Count_Special { get { return special; } set { special = value; } }
        public int Count_Invalid { get { return invalid; } set { invalid = value; } }

        public int Count_ATU { get { return Count_A + Count_T + Count_U; } }
        public int Count_CG { get { return Count_C + Count_G; } }
        /// <summary>
        /// Both parts are widened to long before adding, so the total cannot overflow int.
        /// Count_AllChar does the same across all five groups.
        /// </summary>
        public long Count_ATUCG { get { return (long)Count_ATU + (long)Count_CG; } }

        public long Count_AllChar { get { return ((long)Count_CG + (long)Count_ATU + (long)Count_Invalid + (long)Count_Special + (long)Count_N); } }

        public long Length { get { return length; } set { length = value; } }
        /// <summary>
        /// Example: Count_C 3, Count_G 2 and Length 10 give 50.0. Length is set separately from the
        /// counts. With Length 0 the double division gives NaN or Infinity instead of throwing.
        /// </summary>
        public double GC_Percent { get { return ((double)Count_CG * 100.0) / (double)Length; } }

        #region IClonable Members

        /// <summary>
        /// The constructor sets Start, End, Comment and a one-element name list, and the counts and
        /// flags are then copied one by one. Names is assigned the same List instance, so the copy
        /// and the original share it.
        /// </summary>
        public INucSeqInfo Copy()
        {
            NucSeqInfo nuc = new NucSeqInfo(this.Name, this.ParentName, this.Comment, this.Start, this.End);

            nuc.Count_A = this.Count_A;
            nuc.Count_T = this.Count_T;
            nuc.Length = this.Length;
            nuc.Count_C = this.Count_C;
            nuc.Count_G = this.Count_G;
            nuc.Count_N = this.Count_N;
            nuc.Count_Special = this.Count_Special;
            nuc.Count_Invalid = this.Count_Invalid;
            nuc.Count_U = this.Count_U;
            nuc.IsRoot = this.IsRoot;
            nuc.IsUpper = this.IsUpper;
            nuc.Validator = this.Validator;
            nuc.SequenceCount = this.SequenceCount;
            nuc.Names = this.Names;
            
            return nuc;
        }

        #endregion

        #region INucSeqInfo Members

        public INucSeqInfo Sum(INucSeqInfo toAdd)
        {
            // The Name = null below is ignored by the setter because the list already holds the
            // empty string. That list is then replaced by the merged one, so the result's Name
            // becomes the first merged name; merging "a" with "b" gives "a".
            NucSeqInfo nucSeqInfo = new NucSeqInfo("");

            nucSeqInfo.Name = null;

            // Strings are compared by content, and a differing parent yields null rather than
            // picking one side.
            if (this.ParentName != toAdd.ParentName)
                nucSeqInfo.ParentName = null;
            else
                nucSeqInfo.ParentName = ParentName;

            List<string> names = new List<string>();

            if(this.Names != null) names.AddRange(this.Names);
            if(toAdd.Names != null) names.AddRange(toAdd.Names);

            nucSeqInfo.Names = names;


            if (this.Comment != toAdd.Comment)
                nucSeqInfo.Comment = null;
            else
                nucSeqInfo.Comment = Comment;

            if (IsRoot != toAdd.IsRoot)
                nucSeqInfo.IsRoot = null;
            else
                nucSeqInfo.IsRoot = IsRoot;

            if (IsUpper != toAdd.IsUpper)
                nucSeqInfo.IsUpper = null;
            else
                nucSeqInfo.IsUpper = IsUpper;


            // Validators are compared by reference, so two separate but equivalent validator
            // objects also give null.
            if (Validator != toAdd.Validator)
                nucSeqInfo.Validator = null;
            else
                nucSeqInfo.Validator = Validator;

            
            // A sum covers no single region, so Start and End are cleared directly through the
            // fields.
            nucSeqInfo.start = null;
            nucSeqInfo.end = null;

            nucSeqInfo.Length = Length + toAdd.Length;

            nucSeqInfo.Count_A = Count_A + toAdd.Count_A;
            nucSeqInfo.Count_T = Count_T + toAdd.Count_T;
            nucSeqInfo.Count_C = Count_C + toAdd.Count_C;
            nucSeqInfo.Count_G = Count_G + toAdd.Count_G;
            nucSeqInfo.Count_N = Count_N + toAdd.Count_N;
            nucSeqInfo.Count_Special = Count_Special + toAdd.Count_Special;
            nucSeqInfo.Count_Invalid = Count_Invalid + toAdd.Count_Invalid;
            nucSeqInfo.Count_U = Count_U + toAdd.Count_U;
            nucSeqInfo.SequenceCount = SequenceCount + toAdd.SequenceCount;
            

            return nucSeqInfo;
        }

        #endregion

        #region INucSeqInfo Members


        /// <summary>
        /// The cast back to NucleotideSeqInfo's concrete type holds because Sum builds a
        /// NucSeqInfo. A null first operand throws on the call to Sum.
        /// </summary>
        public static NucSeqInfo operator +(NucSeqInfo first, NucSeqInfo second)
        {
            return (NucSeqInfo)first.Sum(second);
        }

        #endregion


        private long length;
        
	    private int a;
        private int t;
        private int u;
        private int g;
        private int c;
        private int n;
        private int special;
        private int invalid;

        private ISequenceValidator validator;

        private List<string> names;
        private string parentName = "";
        private string comment = "";

        private bool? isUpper = null;
        private bool? isRoot = null;

        private int? start = null;
        private int? end = null;

        private int  fileCount = 1;
    }
}
