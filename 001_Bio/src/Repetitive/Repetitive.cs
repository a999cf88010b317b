/*
 * Builds word-frequency indexes over DNA sequences, turns a sequence into one log-scaled
 * overrepresentation score per base, and sorts those scores into repetitive categories. Both index
 * classes slide a window of wordSize over each added sequence and count every word in a
 * DNADictionary. ConvertToLogOdd then compares each window's count with the count expected from
 * the genome's base total, writing bytes in tenths of log10 units and using 254 for positions that
 * have no score. LogRepetitiveSequence wraps such a byte sequence and maps each score to a
 * RepetitiveCategory through boundaries put on the same scale. It caches per-category counts until
 * the boundaries change. An index must be filled through AddToIndex before scores computed from it
 * mean anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Seq;

namespace Bio.Repetitive
{
    /// <summary>
    /// Counts every overlapping word of a fixed length with int counters and scores sequences
    /// against those counts.
    /// </summary>
    public class RepetitiveSequenceIndexInt
    {
        private int wordSize;
        /// <summary>
        /// Keyed by word; each value is the number of times that word has been seen over all
        /// AddToIndex calls.
        /// </summary>
        private DNADictionary<int> index;

        public RepetitiveSequenceIndexInt(int wordSize)
        {
            this.wordSize = wordSize;
            this.index = new DNADictionary<int>(wordSize);
        }

        /// <summary>
        /// Uses the given dictionary as the index; nothing checks that its keys have the given word
        /// size, so the caller must pass the matching value.
        /// </summary>
        public RepetitiveSequenceIndexInt(DNADictionary<int> repetitiveIndex, int wordsize)
        {
            this.index = repetitiveIndex;
            this.wordSize = wordsize;
        }

        public void AddToIndex(ISequence sequence)
        {
            // Window count is Length - wordSize + 1: a 10-base sequence with wordSize 3 yields
            // words starting at 0 through 7, and a sequence shorter than wordSize adds nothing.
            for (int i = 0; i < sequence.Length - this.wordSize + 1; i++)
            {
                ISequence word = sequence.SubSequence(i, wordSize);

                // Repeated words increment their count; a word seen for the first time starts at
                // 1.
                if (this.index.ContainsKey(word)) { this.index[word]++; }
                else { this.index.Add(word, 1); }
            }
        }

        public DNADictionary<int> Dictionary
        {
            get { return this.index; }
        }

        public int Wordsize
        {
            get { return this.wordSize; }
        }

        /// <summary>
        /// Returns null rather than zero for a word never indexed, so callers can tell an absent
        /// word from a counted one.
        /// </summary>
        public int? this[ISequence word]
        {
            get
            {
                if (index.ContainsKey(word)) { return index[word]; }
                else { return null; }
            }
        }

        /// <summary>
        /// Scores each window start as the rounded log10 of observed count over expected count. For
        /// example, with 1,000,000 ATUCG bases and wordSize 8, the expected count is 1,000,000 /
        /// 65536 ≈ 15.26, so a word counted 1526 times has a ratio of about 100, log10 2.0, and is
        /// stored as 20.
        /// </summary>
        public ISequence ConvertToLogOdd(ISequence sequence, INucSeqInfo generalInfo)
        {
            //Expected count of a single word of wordsize.
            double totalWords = generalInfo.Count_ATUCG / Math.Pow(4, this.wordSize);

            // Scores are appended in window order, so result position i belongs to the word
            // starting at base i.
            ISequence result = SequenceFactory.GetDefaultSequence();

            for (int i = 0; i < sequence.Length - this.wordSize + 1; i++)
            {
                ISequence word = sequence.SubSequence(i, this.wordSize);

                if (this.index.ContainsKey(word))
                {
                    // The stored count divided by the expected count gives how many times more
                    // often the word occurs than a uniform random sequence would predict.
                    double observed = this.index[word] / totalWords;

                    // Ratios below 1 are clamped, so underrepresented words score 0 like words at
                    // expectation and the log is never negative before the byte cast.
                    if (observed < 1) { observed = 1.0; }

                    // Rounding to one decimal and multiplying by 10 keeps one digit of precision
                    // in a byte: a ratio of 50 gives log10 1.699, rounded to 1.7, stored as 17.
                    byte logOdd = (byte)(Math.Round(Math.Log(observed, 10), 1) * 10);

                    result.Append(logOdd);
                }
                else
                {
                    // 254 means invalid, due to the fact there is no such words found in the index,
                    //a logarithmic calculation could not be performed.

                    result.Append((byte)254);
                }
            }

            // The last wordSize - 1 bases (all of a shorter sequence) start no full word, so they
            // are padded with 254 to keep one score per base.
            for (int i = 0; i < Math.Min(this.wordSize - 1, sequence.Length); i++)
            { result.Append((byte)254); }

            // Guards the one-score-per-base invariant that LogRepetitiveSequence relies on when it
            // reads a score by base position.
            if (sequence.Length != result.Length) { throw new DataMisalignedException("the logodd sequence does not have the same size than the original sequence"); }

            return result;
        }
    }

    /// <summary>
    /// Uses the same counting and scoring as RepetitiveSequenceIndexInt, but stores each count as a
    /// ushort.
    /// </summary>
    public class RepetitiveSequenceIndexUshort
    {
        private int wordSize;
        private DNADictionary<ushort> index;

        public RepetitiveSequenceIndexUshort(int wordSize)
        {
            this.wordSize = wordSize;
            this.index = new DNADictionary<ushort>(wordSize);
        }

        public RepetitiveSequenceIndexUshort(DNADictionary<ushort> repetitiveIndex, int wordsize)
        {
            this.index = repetitiveIndex;
            this.wordSize = wordsize;
        }

        public void AddToIndex(ISequence sequence)
        {
            for (int i = 0; i < sequence.Length - this.wordSize + 1; i++)
            {
                ISequence word = sequence.SubSequence(i, wordSize);

                // Counts are ushort, so a single word's count stops at ushort.MaxValue instead of
                // wrapping around to zero.
                if (this.index.ContainsKey(word)) { if (this.index[word] < ushort.MaxValue) this.index[word]++; }
                else { this.index.Add(word, 1); }
            }
        }

        public DNADictionary<ushort> Dictionary
        {
            get { return this.index; }
        }

        public int Wordsize
        {
            get { return this.wordSize; }
        }

        /// <summary>
        /// Widens the stored ushort to int? so both index classes expose the same indexer type.
        /// </summary>
        public int? this[ISequence word]
        {
            get
            {
                if (index.ContainsKey(word)) { return index[word]; }
                else { return null; }
            }
        }

        public ISequence ConvertToLogOdd(ISequence sequence, INucSeqInfo generalInfo)
        {
            //Expected count of a single word of wordsize.
            double totalWords = generalInfo.Count_ATUCG / Math.Pow(4, this.wordSize);

            ISequence result = SequenceFactory.GetDefaultSequence();

            for (int i = 0; i < sequence.Length - this.wordSize + 1; i++)
            {
                ISequence word = sequence.SubSequence(i, this.wordSize);

                if (this.index.ContainsKey(word))
                {
                    double observed = this.index[word] / totalWords;

                    if (observed < 1) { observed = 1.0; }

                    byte logOdd = (byte)(Math.Round(Math.Log(observed, 10), 1) * 10);

                    result.Append(logOdd);
                }
                else
                {
                    // 254 means invalid, due to the fact there is no such words found in the index,
                    //a logarithmic calculation could not be performed.

                    result.Append((byte)254);
                }
            }

            // Pads the trailing wordSize - 1 bases, or the whole of a shorter sequence, with 254
            // so the output keeps one score per base.
            for (int i = 0; i < Math.Min(this.wordSize - 1, sequence.Length); i++)
            { result.Append((byte)254); }

            if (sequence.Length != result.Length) { throw new DataMisalignedException("the logodd sequence does not have the same size than the original sequence"); }

            return result;
        }
    }

    /// <summary>
    /// Holds a byte sequence on the ConvertToLogOdd scale, with 254 meaning no score, plus name,
    /// comment and parent-range metadata. It classifies each position into a repetitive category
    /// and counts the positions in each category.
    /// </summary>
    public class LogRepetitiveSequence : Bio.Seq.ISimpleSequence, Bio.Seq.IPositionable, Bio.Seq.ILength, Bio.IO.Seq.IFastaFileReadable<LogRepetitiveSequence>
    {
        /// <summary>
        /// Boundaries are given as plain observed/expected ratios; each value is the inclusive
        /// lower limit of its category, and the next category's limit is its exclusive upper limit.
        /// </summary>
        public struct RepetitiveCategoryBoundaries
        {
            public int lowRep_lowerBoundary;
            public int midRep_lowerBoundary;
            public int highRep_lowerBoundary;
            public int extremeRep_lowerBoundary;

            public RepetitiveCategoryBoundaries(int lowRep_lowerBoundary, int midRep_lowerBoundary, int highRep_lowerBoundary, int extremeRep_lowerBoundary)
            {
                this.lowRep_lowerBoundary = lowRep_lowerBoundary;
                this.midRep_lowerBoundary = midRep_lowerBoundary;
                this.highRep_lowerBoundary = highRep_lowerBoundary;
                this.extremeRep_lowerBoundary = extremeRep_lowerBoundary;
            }
        }

        private ISequence sequence; private string name; private string parentName; private string comment; private ISequenceValidator validator; private RepetitiveCategoryBoundaries boundaries;
        /// <summary>
        /// These hold the boundaries converted with the same round-log10-times-10 formula as the
        /// scores, so comparisons happen directly on stored bytes.
        /// </summary>
        private byte lowRepBoundaryTransformed; private byte midRepBoundaryTransformed; private byte highRepBoundaryTransformed; private byte extremeBoundaryTransformed;  //INTERNAL variables to transform the limits into the logodd-scale used in the sequence.

        /// <summary>
        /// Stay null unless a range constructor or the setters supply them.
        /// </summary>
        private int? startPosition = null; private int? endPosition = null; private bool? isRoot = null;

        //INTERNAL variables that count the number of positions, either not overrepresented, or low, medium, high and extreme overrepresented. They are set once per sequence when requested.
        private int? count_notOR, count_lowOR, count_midOR, count_highOR, count_extremeOR, count_invalid;

        /// <summary>
        /// Sets only the boundaries; name, comment and sequence stay null until assigned.
        /// </summary>
        public LogRepetitiveSequence()
        {
            this.SetDefaultBoundaries();
        }

        public LogRepetitiveSequence(string name, string comment, ISequence sequence)
        {
            this.name = name;
            this.comment = comment;
            this.sequence = sequence;

            this.SetDefaultBoundaries();
        }

        /// <summary>
        /// Describes a slice of a parent sequence; the chained constructor sets the comment to an
        /// empty string.
        /// </summary>
        public LogRepetitiveSequence(string name, string parentName, ISequence sequence, int startPosition, int endPosition)
            : this(name, "", sequence)
        {
            this.parentName = parentName;
            this.startPosition = startPosition;
            this.endPosition = endPosition;
        }

        /// <summary>
        /// Chains through the range constructor, then replaces its empty comment with the given
        /// one.
        /// </summary>
        public LogRepetitiveSequence(string name, string parentName, string comment, ISequence sequence, int startPosition, int endPosition)
            : this(name, parentName, sequence, startPosition, endPosition)
        {
            this.comment = comment;
        }

        /// <summary>
        /// Default cut off points for the different levels of overrepresentation.
        /// </summary>
        public void SetDefaultBoundaries()
        {
            var newBoundaries = new RepetitiveCategoryBoundaries();
            newBoundaries.lowRep_lowerBoundary = 4;
            newBoundaries.midRep_lowerBoundary = 11;
            newBoundaries.highRep_lowerBoundary = 51;
            newBoundaries.extremeRep_lowerBoundary = 201;

            this.SetNewBoundaries(newBoundaries);
        }

        /// <summary>
        /// Sets new boundaries and transforms them into the logodd-scale used in the sequence.
        /// </summary>
        private void SetNewBoundaries(RepetitiveCategoryBoundaries boundaries)
        {
            this.boundaries = boundaries;

            // With the defaults, 4 becomes log10 0.602, rounded to 0.6, stored as 6; 11 becomes
            // 10; 51 becomes 17.
            this.lowRepBoundaryTransformed = (byte)(Math.Round(Math.Log(boundaries.lowRep_lowerBoundary, 10), 1) * 10);
            this.midRepBoundaryTransformed = (byte)(Math.Round(Math.Log(boundaries.midRep_lowerBoundary, 10), 1) * 10);
            this.highRepBoundaryTransformed = (byte)(Math.Round(Math.Log(boundaries.highRep_lowerBoundary, 10), 1) * 10);
            this.extremeBoundaryTransformed = (byte)(Math.Round(Math.Log(boundaries.extremeRep_lowerBoundary, 10), 1) * 10);

            //Resetting these variables forces them to be reset at next calculation, once per sequence.
            this.count_lowOR = null;
            this.count_notOR = null;
            this.count_midOR = null;
            this.count_highOR = null;
            this.count_extremeOR = null;
            this.count_invalid = null;
        }

        #region ISimpleSequence

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public ISequence Sequence
        {
            get { return this.sequence; }
        }

        public string Comment
        {
            get { return this.comment; }
            set { this.comment = value; }
        }

        public ISequenceValidator Validator
        {
            get { return this.validator; }
            set { this.validator = value; }
        }

        /// <summary>
        /// Needs Validator to be assigned first, because no constructor sets it.
        /// </summary>
        public bool IsValid()
        {
            return this.validator.IsValid(this.sequence);
        }

        public long Length
        {
            get { return this.sequence.Length; }
        }

        public LogRepetitiveSequence NewInstance(string name, string comment, ISequence sequence)
        {
            return new LogRepetitiveSequence(name, comment, sequence);
        }

        #endregion

        #region ISequenceRangeable

        public LogRepetitiveSequence NewInstance(string name, string parentName, ISequence sequence, int startPosition, int endPosition)
        {
            return new LogRepetitiveSequence(name, parentName, sequence, startPosition, endPosition);
        }

        #endregion

        /// <summary>
        /// Determines which repetitive category the base(s) in a position belong to. 
        /// </summary>
        /// <param name="position">The position to calculate.</param>
        /// <seealso cref="T:Bio.Repetitive.RepetitiveCategory"/>
        public RepetitiveCategory GetRepetitiveCategory(int position)
        {
            // Reads the stored score at the position and casts it to a byte so it compares on the
            // same scale as the transformed boundaries.
            byte logOdd = (byte)this.sequence[position];

            // Ranges are half-open, so a score equal to a boundary belongs to the higher category.
            if (logOdd < this.lowRepBoundaryTransformed) { return RepetitiveCategory.None; }
            if (logOdd >= this.lowRepBoundaryTransformed && logOdd < this.midRepBoundaryTransformed) { return RepetitiveCategory.Low; }
            if (logOdd >= this.midRepBoundaryTransformed && logOdd < this.highRepBoundaryTransformed) { return RepetitiveCategory.Medium; }
            if (logOdd >= this.highRepBoundaryTransformed && logOdd < this.extremeBoundaryTransformed) { return RepetitiveCategory.High; }
            // 254 is excluded explicitly, because with ordinary boundaries the invalid marker
            // would otherwise fall into the Extreme range.
            if (logOdd >= this.extremeBoundaryTransformed && logOdd != 254) { return RepetitiveCategory.Extreme; }
            if (logOdd == 254) { return RepetitiveCategory.Invalid; }

            throw new Exception("Crap");
        }

        public int? Start { get { return this.startPosition; } set { this.startPosition = value; } }
        public int? End { get { return this.endPosition; } set { this.endPosition = value; } }
        public bool? IsRoot { get { return this.isRoot; } set { this.isRoot = value; } }
        public string ParentName { get { return this.parentName; } set { this.parentName = value; } }
        /// <summary>
        /// The setter goes through SetNewBoundaries so the transformed bytes and cached counts stay
        /// in step. Because the struct is returned by value, changing fields on the returned copy
        /// has no effect until it is assigned back.
        /// </summary>
        public RepetitiveCategoryBoundaries Boundaries { get { return this.boundaries; } set { SetNewBoundaries(value); } }

        /// <summary>
        /// Counted lazily on first read and cached. The cache stays valid because the sequence is
        /// only set in constructors, and SetNewBoundaries clears it whenever the limits move.
        /// </summary>
        public int Count_NotOverrepresented
        {
            get
            {
                if (this.count_notOR == null)
                {
                    this.count_notOR = 0;
                    for (int i = 0; i < this.sequence.Length; i++)
                    { if (this.sequence[i] < this.lowRepBoundaryTransformed) { this.count_notOR++; } }
                }

                return (int)this.count_notOR;
            }
        }

        public int Count_LowOverrepresented
        {
            get
            {
                if (this.count_lowOR == null)
                {
                    this.count_lowOR = 0;
                    for (int i = 0; i < this.sequence.Length; i++)
                    { if (this.sequence[i] >= this.lowRepBoundaryTransformed && this.sequence[i] < this.midRepBoundaryTransformed) { this.count_lowOR++; } }
                }

                return (int)this.count_lowOR;
            }
        }

        public int Count_MediumOverrepresentation
        {
            get
            {
                if (this.count_midOR == null)
                {
                    this.count_midOR = 0;
                    for (int i = 0; i < this.sequence.Length; i++)
                    { if (this.sequence[i] >= this.midRepBoundaryTransformed && this.sequence[i] < this.highRepBoundaryTransformed) { this.count_midOR++; } }
                }

                return (int)this.count_midOR;
            }
        }

        public int Count_HighOverrepresentation
        {
            get
            {
                if (this.count_highOR == null)
                {
                    this.count_highOR = 0;
                    for (int i = 0; i < this.sequence.Length; i++)
                    { if (this.sequence[i] >= this.highRepBoundaryTransformed && this.sequence[i] < this.extremeBoundaryTransformed) { this.count_highOR++; } }
                }

                return (int)this.count_highOR;
            }
        }

        public int Count_ExtremeOverrepresentation
        {
            get
            {
                if (this.count_extremeOR == null)
                {
                    this.count_extremeOR = 0;
                    // The upper bound of 254 keeps the invalid marker out of the extreme count.
                    for (int i = 0; i < this.sequence.Length; i++)
                    { if (this.sequence[i] >= this.extremeBoundaryTransformed && this.sequence[i] < 254) { this.count_extremeOR++; } }
                }

                return (int)this.count_extremeOR;
            }
        }

        public int Count_Invalid
        {
            get
            {
                if (this.count_invalid == null)
                {
                    this.count_invalid = 0;
                    // This count does not depend on the boundaries, but SetNewBoundaries still
                    // clears it along with the others.
                    for (int i = 0; i < this.sequence.Length; i++)
                    { if (this.sequence[i] == 254) { this.count_invalid++; } }
                }

                return (int)this.count_invalid;
            }
        }
    }
}
