using System;
using Bio.IO.Seq;

namespace Bio.Seq
{
    /// <summary>
    /// Contains operations for manipulating RNA or DNA
    /// </summary>
    public class NucleotideSequence : NucleotideSequence_Base, IFastaFileReadable<NucleotideSequence>
    {
        /// <summary>
        /// Cached GC percent. It stays null until the first read of GC_Percent and is assigned only
        /// by CalculateGCContent.
        /// </summary>
        private double? gcPercent = null;

        public NucleotideSequence() { }

        public NucleotideSequence(string name, ISequence nucleotideSequence)
        {
            this.Name = name;
            this.Sequence = nucleotideSequence;
        }

        public NucleotideSequence(string name, string comment, ISequence nucleotideSequence)
            : this(name, nucleotideSequence)
        {
            this.Comment = comment;
        }

        public NucleotideSequence(string name, string parentName, ISequence nucleotideSequence,
                                  int startPosition, int endPosition)
            : this(name, nucleotideSequence)
        {
            this.ParentName = parentName;
            this.Start = startPosition;
            this.End = endPosition;
        }

        /// <summary>
        /// Nullable overload that lets Start and End stay unset. The int overload above serves
        /// plain integer arguments.
        /// </summary>
        public NucleotideSequence(string name, string parentName, ISequence nucleotideSequence,
                                  int? startPosition, int? endPosition)
            : this(name, nucleotideSequence)
        {
            this.ParentName = parentName;
            this.Start = startPosition;
            this.End = endPosition;
        }

        public NucleotideSequence(string name, string parentName, string comment, ISequence nucleotideSequence,
                                  int startPosition, int endPosition)
            : this(name, parentName, nucleotideSequence, startPosition, endPosition)
        {
            this.Comment = comment;
        }

        public NucleotideSequence(string name, string parentName, string comment, ISequence nucleotideSequence,
                                  int? startPosition, int? endPosition)
            : this(name, parentName, nucleotideSequence, startPosition, endPosition)
        {
            this.Comment = comment;
        }

        #region Public Properties
        //in sequences with a short extended-IUPAC set
        //(all characters present are in the set ACGTacgt),
        //the GC content is defined by the
        //formula (#C + #G)/Length
        
        //in sequences with a extended-IUPAC set having more than the standard
        //nucleotides, the GC content is defined by the
        //formula (#C + #G + #S + 0.5*(#K + #M + #N + #R + #X + #Y)
        //         + 0.67*(#B + #V) + 0.33*(#D + #H))/Length

        private void CalculateGCContent()
        {
            // Each residue adds a weight between 0 and 1. For "ACGN" the sum is 0 + 1 + 1 + 0.5 =
            // 2.5, giving 2.5 * 100 / 4 = 62.5.
            double gc_count = 0; //start at zero

            for (int sequenceResidueIndex = 0; sequenceResidueIndex < this.Sequence.Length; sequenceResidueIndex++)
            {
                switch (this.Sequence[sequenceResidueIndex])
                {
                    //not A (C/G/T)
                    case 'B':
                    case 'b':
                    //not T/not U (A/C/G)
                    case 'V':
                    case 'v':
                        // The three-way codes B and V add two thirds, since two of their three
                        // bases are C or G.
                        gc_count += 0.6666666666; //apply two-thirds weight
                        break;

                    //not C (A/G/T)
                    case 'D':
                    case 'd':
                    //not G (A/C/T)
                    case 'H':
                    case 'h':
                        // The three-way codes D and H add one third, since one of their three
                        // bases is C or G.
                        gc_count += 0.3333333333; //apply partial weight (for poor GC signal)
                        break;

                    //Purine - nonspecific
                    //Guanine or Adenine 
                    case 'R':
                    case 'r':
                    //pYrimidine - nonspecific
                    //Cytosine or Thymine/Uracil
                    case 'Y':
                    case 'y':
                    //Keto (G/U)
                    //Guanine or Uractil
                    case 'K':
                    case 'k':
                    //aMino (A/C)
                    //Adenine or Cytosine
                    case 'M':
                    case 'm':
                    //Any single nucleotide
                    case 'N':
                    case 'n':
                    //additional character for example masking additional
                    //regions identified by Dust or RepeatMasker
                    case 'X':
                    case 'x':
                        // The two-way codes add one half, as do N and X.
                        gc_count += 0.5; //apply half weight (for GC signal)
                        break;

                    //Strong GC content
                    //Cytosine or Guanine
                    case 'S':
                    case 's':
                    //Cytosine
                    case 'C':
                    case 'c':
                    //Guanine 
                    case 'G':
                    case 'g':
                        gc_count++;
                        break;

                    //Weak At content
                    //Adenine or Thymine/Uracil
                    case 'W':
                    case 'w':
                    //Adenine
                    case 'A':
                    case 'a':
                    //Thymine or Uracil
                    case 'U':
                    case 'u':
                    case 'T':
                    case 't':
                        // AT-only codes add nothing to the sum but still count in the length they
                        // are divided by.
                        break;

                    //ancillary IUPAC character and otherwise ignore
                    //gap in alignment
                    case '-':
                    // Gaps and characters not listed above also add nothing.
                    default:
                        break;
                }

            }

            // The result is a percentage from 0 to 100. An empty sequence gives 0.0 / 0, so NaN is
            // stored.
            this.gcPercent = (gc_count * 100) / this.Length; 


        }

        
        /// <summary>
        /// Gets the percent GC in this sequence.
        /// </summary>
        public override double GC_Percent
        {
            
            get 
            {
                // The value is computed on the first read only. A stored NaN is not null, so it is
                // not recomputed either.
                if(this.gcPercent == null)
                    this.CalculateGCContent();

                // CalculateGCContent always assigns gcPercent, so the cast finds a value.
                return (double)this.gcPercent;
            }
        }
        #endregion 

        #region Public Methods

        /// <summary>
        /// Factory for IFastaFileReadable. It builds a fresh object and takes nothing from this
        /// instance.
        /// </summary>
        public NucleotideSequence NewInstance(string name, string comment, ISequence sequence)
        {
            return new NucleotideSequence(name, comment, sequence);
        }

        public NucleotideSequence NewInstance(string name, string parentName, ISequence sequence,
                                              int startPosition, int endPosition)
        {
            return new NucleotideSequence(name, parentName, sequence, startPosition, endPosition);
        }
        #endregion
    }
}
