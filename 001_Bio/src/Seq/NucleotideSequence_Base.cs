/*
 * Wraps a sequence of nucleotide letters with its name, comment, parent and child links, region
 * bounds, validator, quality values and a free tag. Each composition property from Count_CG to
 * Count_Invalid rescans the whole sequence on every read, so each one read costs a full pass.
 * ExtractNucSeqInfo classifies every letter in one pass and returns a NucSeqInfo snapshot that
 * does not follow later changes. IsValid asks the validator once and caches the answer until a
 * validator is assigned again.
 */
using System;
using System.IO;


namespace Bio.Seq
{
    public abstract class NucleotideSequence_Base: INucleotideSequence
    {

        public NucleotideSequence_Base()
        {

        }

        public NucleotideSequence_Base(ISequence nucleotideSequence, string sequenceName)
        {
            this.nucleotideSequence = nucleotideSequence;
            this.name = sequenceName;
        }

        public NucleotideSequence_Base(ISequence nucleotideSequence, String parentName, int startPosition, int endPosition)
        {
            this.nucleotideSequence = nucleotideSequence;
            this.parentName = parentName;
            this.startPosition = startPosition;
            this.endPosition = endPosition;
        }

        public NucleotideSequence_Base(ISequence nucleotideSequence, String parentName, String sequenceName, int startPosition, int endPosition)
            :this(nucleotideSequence, parentName, startPosition, endPosition)
        {
            this.name = sequenceName;
        }

        /// <summary>
        /// Reads parentSequence.Name while chaining, so a null parent throws NullReferenceException
        /// before the body runs. The parent name is captured once and is not updated if the parent
        /// is renamed later.
        /// </summary>
        public NucleotideSequence_Base(ISequence nucleotideSequence, INucleotideSequence parentSequence, int startPosition, int endPosition)
            :
            this(nucleotideSequence, parentSequence.Name, startPosition, endPosition)
        {
            this.parentSequence = parentSequence;
        }

        public NucleotideSequence_Base(ISequence nucleotideSequence, String sequenceName, INucleotideSequence parentSequence, int startPosition, int endPosition)
            :
            this(nucleotideSequence, parentSequence, startPosition, endPosition)
        {
            this.name = sequenceName;
        }

        public string Name { get { return name; } set { name = value; } }
		public string Comment { get { return comment;} set{ comment = value; } }
        public string ParentName { get { return parentName; } set { parentName = value; } }
        public ISequence Sequence { get { return nucleotideSequence;} protected set{ nucleotideSequence = value; }}

        /// <summary>
        /// Assigning any validator, even the same one, clears the cached result, so the next
        /// IsValid call asks the validator again.
        /// </summary>
        public ISequenceValidator Validator { get { return validator; } set{ validator = value; isValid = null; }}

        /// <summary>
        /// The first call after a validator is set runs it on the sequence and stores the answer in
        /// isValid. Later calls return the stored value without checking again.
        /// </summary>
        public bool IsValid()
        { 
            if(validator == null)
                throw new ArgumentNullException("Could not validate the nucleotide sequence; Validator has not been set");

            if(isValid == null)
                isValid = validator.IsValid(nucleotideSequence);

            return (bool)isValid;
        }

        public bool? IsRoot{ get { return isRoot;} set{ isRoot = value;}}

        public INucleotideSequence ParentSequence
        {
            get { return parentSequence; }
            // Keeps ParentName in step with the new parent. Assigning null leaves the previous
            // ParentName in place.
            set
            { 
                parentSequence = value;
                if(parentSequence != null)
                    this.parentName = parentSequence.Name;
            }
        }
		/// <summary>
		/// The child array is stored as given; nothing here sets the children's ParentSequence.
		/// </summary>
		public INucleotideSequence[] ChildSequence{ get { return childSequence;} set{ childSequence = value; } }
        /// <summary>
        /// Start and End stay null unless a positional constructor or a setter supplies them, and
        /// derived classes may override how they are read.
        /// </summary>
        public virtual int? Start{ get { return startPosition; } set{ startPosition = value; } }
        public virtual int? End{ get { return endPosition; } set{ endPosition = value; } }

        /// <summary>
        /// The goto chain funnels C, G, c and g into the one counting branch. Every other letter
        /// falls out of the switch uncounted, so "ACgT" gives 2.
        /// </summary>
        public int Count_CG
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'C': goto case 'g';
                        case 'G': goto case 'g';
                        case 'c': goto case 'g';
                        case 'g':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        /// <summary>
        /// Counts A, T and U in either case; "AUGc" gives 2.
        /// </summary>
        public int Count_ATU
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'A': goto case 'u';
                        case 'T': goto case 'u';
                        case 'U': goto case 'u';
                        case 'a': goto case 'u';
                        case 't': goto case 'u';
                        case 'u':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        /// <summary>
        /// Count_A, Count_T, Count_U, Count_C and Count_G each scan the full sequence for one
        /// letter in either case. A caller needing several of them gets all counts in one pass from
        /// ExtractNucSeqInfo.
        /// </summary>
        public int Count_A
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'A': goto case 'a';
                        case 'a':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        public int Count_T
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'T': goto case 't';
                        case 't':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        public int Count_U
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'u' : goto case 'U';
                        case 'U':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        public int Count_C
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'C': goto case 'c';
                        case 'c':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        public int Count_G
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'G': goto case 'g';
                        case 'g':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        /// <summary>
        /// Counts N and X in either case, so "NxA" gives 2.
        /// </summary>
        public int Count_N
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'N': goto case 'X';
                        case 'X': goto case 'x';
                        case 'n': goto case 'x';
                        case 'x':
                            count += 1;
                            break;
                    }

                return count;
            }
        }

        /// <summary>
        /// Counts the ten letters B, D, H, K, M, R, S, V, W and Y in either case. 'A' leaves
        /// through continue, which moves the enclosing for loop to the next index. Every other
        /// letter falls out uncounted, so "ARyN" gives 2.
        /// </summary>
        public int Count_Special
        {
            get
            {
                //count all characters, which are not valid dna base pairs and are not N or X
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'B':goto case 'y';
                        case 'D':goto case 'y';
                        case 'H':goto case 'y';
                        case 'K':goto case 'y';
                        case 'M':goto case 'y';
                        case 'R':goto case 'y';
                        case 'S':goto case 'y';
                        case 'V':goto case 'y';
                        case 'W':goto case 'y';
                        case 'Y':goto case 'y';
                        
                        case 'b':goto case 'y';
                        case 'd':goto case 'y';
                        case 'h':goto case 'y';
                        case 'k':goto case 'y';
                        case 'm':goto case 'y';
                        case 'r':goto case 'y';
                        case 's':goto case 'y';
                        case 'v':goto case 'y';
                        case 'w':goto case 'y';
                        case 'y':
                            count += 1;
                            break;
                        case 'A':continue;
                    }

                return count;
            }
        }

        /// <summary>
        /// A character is valid when its case hits continue, which skips to the next index of the
        /// for loop. These are A, B, C, D, G, H, K, M, N, R, S, T, U, V, W and Y and their
        /// lowercase forms. Listed letters that goto '!' are counted, as is every character with no
        /// case, such as digits, '-', '*', space or 'z'. Example: "ACgX-" gives 2, from X and '-'.
        /// </summary>
        public int Count_Invalid
        {
            get
            {
                int count = 0;

                for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
                    switch (nucleotideSequence[nucIndex])
                    {
                        case 'A': continue;
                        case 'B': continue;
                        case 'C': continue;
                        case 'D': continue;
                        case 'E': goto case '!';
                        case 'F': goto case '!';
                        case 'G':continue;
                        case 'H': continue;
                        case 'I': goto case '!';
                        case 'J': goto case '!';
                        case 'K': continue;
                        case 'L': goto case '!';
                        case 'M' : continue;
                        case 'N': continue;
                        case 'O': goto case '!';
                        case 'P': goto case '!';
                        case 'Q': goto case '!';
                        case 'R': continue;
                        case 'S': continue;
                        case 'T' : continue;
                        case 'U': continue;
                        case 'V': continue;
                        case 'W': continue;
                        case 'X': goto case '!';
                        case 'Y':continue;
                        case 'Z': goto case '!';
                        case '[': goto case '!';
                        case '\\' : goto case '!';
                        case ']' : goto case '!';
                        case '^': goto case '!';
                        case '_': goto case '!';
                        case '`': goto case '!';
                        case 'a': continue;
                        case 'b': continue;
                        case 'c' : continue;
                        case 'd': continue;
                        case 'e' : goto case '!';
                        case 'f': goto case '!';
                        case 'g': continue;
                        case 'h': continue;
                        case 'i': goto case '!';
                        case 'j' : goto case '!';
                        case 'k' : continue;
                        case 'l' : goto case '!';
                        case 'm' : continue;
                        case 'n' : continue;
                        case 'o' : goto case '!';
                        case 'p': goto case '!';
                        case 'q' : goto case '!';
                        case 'r' : continue;
                        case 's': continue;
                        case 't': continue;
                        case 'u' : continue;
                        case 'v': continue;
                        case 'w': continue;
                        case 'x': goto case '!';
                        case 'y': continue;
                        case '!':
                        default:
                            count += 1;
                            break;
                    }
                
                return count;
            }
        }


        /// <summary>
        /// Read from the wrapped sequence on each call, so the value follows any replacement of
        /// Sequence.
        /// </summary>
        public long Length{ get{ return nucleotideSequence.Length;} }

        /// <summary>
        /// Example: Count_CG 4 over Length 10 gives 40.0. An empty sequence gives 0/0, which is NaN
        /// for doubles rather than an exception.
        /// </summary>
        public virtual double GC_Percent{get{ return 100.0 * ((double)Count_CG / (double)Length); }}

        /// <summary>
        /// The constructor puts Name into Names and sets the region bounds, and SequenceCount keeps
        /// NucSeqInfo's default of 1. IsUpper starts true and turns false at the first lowercase
        /// letter, so an empty or all-uppercase sequence reports true.
        /// </summary>
        public INucSeqInfo ExtractNucSeqInfo()
        {
            INucSeqInfo nucSeqInfo = new NucSeqInfo(Name, ParentName, Comment, Start, End);
            nucSeqInfo.IsRoot = IsRoot;
            nucSeqInfo.IsUpper = true;
            nucSeqInfo.Validator = Validator;
            nucSeqInfo.Length = Length;

            for (int nucIndex = 0; nucIndex < nucleotideSequence.Length; nucIndex++)
            {
                char nuc = nucleotideSequence[nucIndex];
                
                // Only lowercase letters clear IsUpper; digits and symbols leave it as it is.
                if(Char.IsLower(nuc))
                    nucSeqInfo.IsUpper = false;

                // The switch has a default, so each character raises exactly one counter and all
                // the counters add up to Length. X, and anything else outside A, T, C, G, U, N and
                // the ten special letters, goes to Count_Invalid. Example: "ACgX?" gives A 1, C 1,
                // G 1 and Invalid 2, with IsUpper false.
                switch (nuc)
                {
                    case 'A': goto case 'a';
                    case 'a':
                        nucSeqInfo.Count_A += 1;
                        break;
                    case 'T': goto case 't';
                    case 't':
                        nucSeqInfo.Count_T += 1;
                        break;
                    case 'C': goto case 'c';
                    case 'c':
                        nucSeqInfo.Count_C += 1;
                        break;
                    case 'G': goto case 'g';
                    case 'g':
                        nucSeqInfo.Count_G += 1;
                        break;
                    case 'U': goto case 'u';
                    case 'u':
                        nucSeqInfo.Count_U += 1;
                        break;
                    case 'N': goto case 'n';
                    case 'n':
                        nucSeqInfo.Count_N += 1;
                        break;
                    case 'B': goto case 'y';
                    case 'D': goto case 'y';
                    case 'H': goto case 'y';
                    case 'K': goto case 'y';
                    case 'M': goto case 'y';
                    case 'R': goto case 'y';
                    case 'S': goto case 'y';
                    case 'V': goto case 'y';
                    case 'W': goto case 'y';
                    case 'Y': goto case 'y';
                    case 'b':     goto case 'y';
                    case 'd': goto case 'y';
                    case 'h': goto case 'y';
                    case 'k': goto case 'y';
                    case 'm': goto case 'y';
                    case 'r': goto case 'y';
                    case 's': goto case 'y';
                    case 'v': goto case 'y';
                    case 'w': goto case 'y';
                    case 'y':
                        nucSeqInfo.Count_Special += 1;
                        break;
                    default:
                        nucSeqInfo.Count_Invalid += 1;
                        break;
                }
            }

            return nucSeqInfo;
        }


        public QualitySequence QualitySequence 
        {
            get
            {
                return this.qualitySequence; 
            } 
            // The value must have the same Name and Length as this sequence, or
            // InvalidDataException is thrown. A null value throws NullReferenceException on
            // value.Name. Set Name and the sequence before attaching qualities.
            set
            {
                if(value.Name != this.Name || value.Length != this.Length )
                    throw new InvalidDataException("Not possible to assign quality sequence to the nucleotide sequence; The name and the length of both sequences have to be identical");

                this.qualitySequence = value;
            }
        } 
        /// <summary>
        /// Holds any caller object; this class never reads it.
        /// </summary>
        public object Tag{ get { return tag; } set { tag = value; } }

       
        private INucleotideSequence parentSequence;
        private INucleotideSequence[] childSequence;

        /// <summary>
        /// Every counting property reads this by index from 0 to Length - 1.
        /// </summary>
        private ISequence nucleotideSequence;
		private string comment;
        private string name;
        private string parentName;
        private ISequenceValidator validator;

        private object tag;
		private QualitySequence qualitySequence;

        private int? startPosition = null;
        private int? endPosition = null;
        
        /// <summary>
        /// Null means the sequence has not yet been checked with the current validator.
        /// </summary>
        private bool? isValid = null;
        private bool? isRoot = null;
    }
}
