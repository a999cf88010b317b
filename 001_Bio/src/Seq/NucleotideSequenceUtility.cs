/*
 * Static helpers for nucleotide text. They classify which alphabet a string or ISequence uses,
 * build upper-case reverse complements, rename named sequences with a prefix or suffix, and
 * generate random sequences that steer toward a target GC percentage. The named-sequence overload
 * of GetReverseComplement passes the bases to the ISequence overload and builds the new name
 * itself, and the list overload repeats that for each item. RandomSequence is the only method here
 * that uses the shared static rand and actualSequencesCount, so every call advances both.
 */
namespace Bio.Seq
{
    /// <summary>
    /// Class to assit the use of string and seq
    /// </summary>
    public class NucleotideSequenceUtility
    {
        /// <summary>
        /// Random generator used to create random sequences.
        /// </summary>
        private static System.Random rand = new System.Random((int)System.DateTime.Now.Ticks);

        /// <summary>
        /// Counts up every time a random sequence is generated.
        /// </summary>
        private static int actualSequencesCount = 0;
        
        /// <summary>
        /// Takes the character kind of the sequence [lower or uppercase]
        /// </summary>
        /// <param name="sequence">
        /// [IN]
        /// </param>
        /// <returns></returns>
        public static SequenceCharacterKind GetSequenceCharacterKind(string sequence)
        {
            // The four flags only record whether each group of characters was seen. The result is
            // chosen after the whole scan by priority: invalid, then extended, then N/U/X, then
            // plain bases. Example: "ACGN" gives ATUCGXN, "acgr" gives ATUCGXNYRWSMKBDHV, and
            // "AC-G" gives InvalidChar even though its other letters are valid.
            bool basic = false;
            bool basicWithN = false;
            bool extended = false;
            bool invalidCharacter = false;

            for (int i = 0; i < sequence.Length; i++)
            {
                switch (sequence[i])
                {
                    case 'A':
                    case 'C':
                    case 'G':
                    case 'T':
                    case 'a':
                    case 'c':
                    case 'g':
                    case 't':
                        basic = true;
                        break;
                    // U is counted with N and X, so an RNA string such as "ACGU" reports ATUCGXN
                    // rather than ATCG.
                    case 'N':
                    case 'U':
                    case 'X':
                    case 'n':
                    case 'u':
                    case 'x':
                        basicWithN = true;
                        break;
                    case 'B':
                    case 'D':
                    case 'H':
                    case 'K':
                    case 'M':
                    case 'R':
                    case 'S':
                    case 'V':
                    case 'W':
                    case 'Y':
                    case 'b':
                    case 'd':
                    case 'h':
                    case 'k':
                    case 'm':
                    case 'r':
                    case 's':
                    case 'v':
                    case 'w':
                    case 'y':
                        extended = true;
                        break;
                    // Anything outside the listed letters sets this flag, such as a gap '-', a
                    // digit or whitespace. The loop keeps scanning, but this flag decides the
                    // result whatever else was seen.
                    default:
                        invalidCharacter = true;
                        break;
                }
            }
            if (invalidCharacter)
            {
                return SequenceCharacterKind.InvalidChar;
            }
            else if (extended)
            {
                return SequenceCharacterKind.ATUCGXNYRWSMKBDHV;
            }
            else if (basicWithN)
            {
                return SequenceCharacterKind.ATUCGXN;
            }
            else if (basic)
            {
                return SequenceCharacterKind.ATCG;
            }
            else
            {
                // Only reached when no flag was set, which for this loop means an empty string.
                throw new System.Exception("Fall threw the testing routine");
            }
        }
        
        /// <summary>
        /// Takes the chracterKind of the sequence
        /// </summary>
        /// <param name="sequence">
        /// [IN] Sequence of wich the character kind is to analyze
        /// </param>
        /// <returns></returns>
        public static SequenceCharacterKind GetSequenceCharacterKind(ISequence sequence)
        {
            // Same classification as the string overload, but it reads characters through the
            // ISequence indexer and Length. The two switch tables must be kept in step, or the
            // same letters would classify differently depending on the input type.
            bool basic = false;
            bool basicWithN = false;
            bool extended = false;
            bool invalidCharacter = false;

            for (int i = 0; i < sequence.Length; i++)
            {
                switch (sequence[i])
                {
                    case 'A':
                    case 'C':
                    case 'G':
                    case 'T':
                    case 'a':
                    case 'c':
                    case 'g':
                    case 't':
                        basic = true;
                        break;
                    case 'N':
                    case 'U':
                    case 'X':
                    case 'n':
                    case 'u':
                    case 'x':
                        basicWithN = true;
                        break;
                    case 'B':
                    case 'D':
                    case 'H':
                    case 'K':
                    case 'M':
                    case 'R':
                    case 'S':
                    case 'V':
                    case 'W':
                    case 'Y':
                    case 'b':
                    case 'd':
                    case 'h':
                    case 'k':
                    case 'm':
                    case 'r':
                    case 's':
                    case 'v':
                    case 'w':
                    case 'y':
                        extended = true;
                        break;
                    default:
                        invalidCharacter = true;
                        break;
                }
            }
            if (invalidCharacter)
            {
                return SequenceCharacterKind.InvalidChar;
            }
            else if (extended)
            {
                return SequenceCharacterKind.ATUCGXNYRWSMKBDHV;
            }
            else if (basicWithN)
            {
                return SequenceCharacterKind.ATUCGXN;
            }
            else if (basic)
            {
                return SequenceCharacterKind.ATCG;
            }
            else
            {
                // An empty ISequence lands here and throws instead of returning a kind.
                throw new System.Exception("Fall threw the testing routine");
            }
        }
        
        /// <summary>
        ///  Returns the reverse complement of the passed sequence.
        /// </summary>
        /// <param name="singleSequence">
        /// The Sequence that should reversed.
        /// </param>
        /// <returns>
        /// Returns the reversed passed sequence.
        /// </returns>
        public static INucleotideSequence GetReverseComplement(INucleotideSequence singleSequence, string prePostfix, bool postfix)
        {
            // The bases are reverse complemented by the ISequence overload, so X becomes N here,
            // and this method only assembles the name. singleSequence is only read.
            ISequence tempSeq = GetReverseComplement(singleSequence.Sequence);
            string tempName = singleSequence.Name;
            // postfix true appends prePostfix and false puts it in front, so "read1" with "_rc"
            // becomes "read1_rc" or "_rcread1". A null prePostfix leaves the name unchanged when
            // appending but makes Insert throw.
            if (postfix)
            {
                tempName = tempName + prePostfix;
            }
            else
            {
                tempName = tempName.Insert(0, prePostfix);
            }
            return new NucleotideSequence(tempName, tempSeq);
        }

        /// <summary>
        /// The loop runs from the last character to the first, so reversing and complementing
        /// happen in one pass. The output is always upper case: "acgN" gives "NCGT", and U gives A.
        /// X is not listed, so a sequence that GetSequenceCharacterKind accepts can still throw here.
        /// </summary>
        public static string GetReverseComplement(string sequence)
        {
            System.Text.StringBuilder ret = new System.Text.StringBuilder("");
            for (int i = sequence.Length - 1; i >= 0; i--)
            {
                switch (sequence[i])
                {
                    case 'A': case 'a':
                        ret.Append('T');
                        break;
                    case 'T': case 't':
                    case 'U': case 'u':
                        ret.Append('A');
                        break;
                    case 'C': case 'c':
                        ret.Append('G');
                        break;
                    case 'G': case 'g':
                        ret.Append('C');
                        break;
                    case 'N': case 'n':
                        ret.Append('N');
                        break;
                    case 'Y': case 'y':
                        ret.Append('R');
                        break;
                    case 'R': case 'r':
                        ret.Append('Y');
                        break;
                    case 'W': case 'w':
                        ret.Append('W');
                        break;
                    case 'S': case 's':
                        ret.Append('S');
                        break;
                    case 'K': case 'k':
                        ret.Append('M');
                        break;
                    case 'M': case 'm':
                        ret.Append('K');
                        break;
                    case 'B': case 'b':
                        ret.Append('V');
                        break;
                    case 'D': case 'd':
                        ret.Append('H');
                        break;
                    case 'H': case 'h':
                        ret.Append('D');
                        break;
                    case 'V': case 'v':
                        ret.Append('B');
                        break;
                    default:
                        // The exception aborts the whole call, so the partly built text is
                        // discarded and the caller is not told where the bad character was.
                        throw new System.Exception("Sequence contains invalid character, in get reverse complement");
                }
            }
            return ret.ToString();
        }

        /// <summary>
        /// Returns the reverse complement of the passed sequence as a new sequence.
        /// </summary>
        /// <param name="sequence">
        /// [IN]
        /// Sequence to reverse complement.
        /// </param>
        /// <returns></returns>
        public static ISequence GetReverseComplement(ISequence sequence)
        {
            // The result is built by appending onto the object returned by sequence.NewSequence().
            // The input is walked from its last position to its first, so reversal and complement
            // happen in one pass.
            ISequence ret = sequence.NewSequence();
            for (int i = sequence.Length - 1; i >= 0; i--)
            {
                switch (sequence[i])
                {
                    case 'A': case 'a':
                        ret.Append('T');
                        break;
                    case 'T': case 't':
                    case 'U': case 'u':
                        ret.Append('A');
                        break;
                    case 'C': case 'c':
                        ret.Append('G');
                        break;
                    case 'G': case 'g':
                        ret.Append('C');
                        break;
                    // Unlike the string overload, X and x are accepted here and become N. Traced
                    // backwards, "aCGx" reads x, G, C, a and yields "NCGT".
                    case 'N': case 'X':
                    case 'n': case 'x':
                        ret.Append('N');
                        break;
                    case 'Y': case 'y':
                        ret.Append('R');
                        break;
                    case 'R': case 'r':
                        ret.Append('Y');
                        break;
                    case 'W': case 'w':
                        ret.Append('W');
                        break;
                    case 'S': case 's':
                        ret.Append('S');
                        break;
                    case 'K': case 'k':
                        ret.Append('M');
                        break;
                    case 'M': case 'm':
                        ret.Append('K');
                        break;
                    case 'B': case 'b':
                        ret.Append('V');
                        break;
                    case 'D': case 'd':
                        ret.Append('H');
                        break;
                    case 'H': case 'h':
                        ret.Append('D');
                        break;
                    case 'V': case 'v':
                        ret.Append('B');
                        break;
                    default:
                        // Any other character, such as '-' or '*', throws, and what was already
                        // appended to ret is not returned.
                        throw new System.Exception("Sequence contains invalid character, in get reverse complement");
                }
            }
            return ret;
        }

        /// <summary>
        /// The passed List gets reversed.
        /// </summary>
        /// <param name="sequences">
        /// [IN]
        /// List of sequences that get reversed.
        /// </param>
        /// <returns>
        /// The reversed passed list.
        /// </returns>
        public static
            System.Collections.Generic.List<INucleotideSequence>
            GetReverseComplement(System.Collections.Generic.List<INucleotideSequence> sequences, string prePostfix, bool postfix)
        {
            // Keeps the input order with one output per input, and every item gets the same
            // prePostfix placement. An empty list gives an empty list.
            System.Collections.Generic.List<INucleotideSequence> ret =
                new System.Collections.Generic.List<INucleotideSequence>();
            foreach (INucleotideSequence tempSequence in sequences)
            {
                ret.Add(GetReverseComplement(tempSequence, prePostfix, postfix));
            }
            return ret;
        }



        /// <summary>
        /// Renames the passed sequences, append or insert new name.
        /// </summary>
        /// <param name="sequences">
        /// [IN] Sequence where the names are in.
        /// </param>
        /// <param name="prePostFix">
        /// [IN] Name that should be inserted or put at the end.
        /// </param>
        /// <param name="postfix">
        /// [IN] true for postfix, false for insert.
        /// </param>
        /// <returns>
        /// A list with the new sequences.
        /// </returns>
        public static
            System.Collections.Generic.List<INucleotideSequence>
            RenameSequences(System.Collections.Generic.List<INucleotideSequence> sequences,
            string prePostFix, bool postfix, bool replaceSpace)
        {
            // Capacity is preset to the input count because exactly one renamed sequence is added
            // per input.
            System.Collections.Generic.List<INucleotideSequence> ret = new System.Collections.Generic.List<INucleotideSequence>(sequences.Count);
            string newName;
            foreach (INucleotideSequence seq in sequences)
            {
                newName = seq.Name;
                if (postfix)
                {
                    newName = newName + prePostFix;
                }
                else
                {
                    newName = newName.Insert(0, prePostFix);
                }
                // Space replacement runs after the affix is added, so spaces inside prePostFix are
                // replaced too. "chr 1" with postfix " a" becomes "chr_1_a".
                if (replaceSpace)
                {
                    newName = newName.Replace(' ', '_');
                }
                // Only the name changes. The bases are passed on as read from seq.Sequence, and
                // the input list itself is not modified.
                ret.Add(new NucleotideSequence(newName, seq.Sequence));
            }
            return ret;
        }



        /// <summary>
        /// creates a random sequence on the basis of a given gc-range
        /// </summary>
        /// <param name="length"></param>
        /// <param name="gcContent"></param>
        /// <returns></returns>
        public static INucleotideSequence RandomSequence(int length, int gcContent)
        {
            // The output is built by appending onto the default sequence from SequenceFactory. The
            // formulas below treat tempSequence.Length as the number of bases generated so far.
            ISequence tempSequence = Bio.Seq.SequenceFactory.GetDefaultSequence();

            double actualGC = 0.0;
            int actualgccount = 0;

            // gcContent is a percentage. The first draw uses it directly as the chance, out of
            // 100, of writing G or C.
            double procentualgcContent = gcContent;
            int gcThreshold = gcContent;
            for (int i = 0; i < length; i++)
            {
                // rand.Next(1, 101) yields 1 to 100. A threshold of 0 or below therefore always
                // picks A/T, and 100 or above always picks G/C.
                if (rand.Next(1, 101) <= gcThreshold)
                {
                    // Next(1, 3) yields 1 or 2, so C and G are equally likely, as are A and T in
                    // the other branch.
                    if (rand.Next(1, 3) == 1)
                        tempSequence.Append('C');
                    else
                        tempSequence.Append('G');
                    actualgccount++;
                    actualGC = actualgccount * 100.0 / tempSequence.Length;
                }
                else
                {
                    if (rand.Next(1, 3) == 1)
                        tempSequence.Append('A');
                    else
                        tempSequence.Append('T');
                    actualGC = actualgccount * 100.0 / tempSequence.Length;
                }
                // Resets the threshold to the percentage of remaining positions that must still be
                // G or C to reach the target; actualGC times the current length equals the GC
                // count times 100. Example: with length 4, gcContent 50 and three A/T bases, (200
                // - 0) / 1 = 200, so the last base is forced to G or C. With length 10 and a first
                // G, (500 - 100) / 9 truncates to 44.
                gcThreshold = (int)((procentualgcContent * length - actualGC * tempSequence.Length) / (length - tempSequence.Length));
            }
            // The counter only numbers the names. The name records the requested gcContent, not
            // the achieved one: the third call with 50 gives
            // "Random_sequence_NucleotidSeq;gc-content_50;sequence_number_3".
            actualSequencesCount++;
            return new NucleotideSequence("Random_sequence_NucleotidSeq;gc-content_" + gcContent + ";sequence_number_" + actualSequencesCount, tempSequence);
        }

        /// <summary>
        /// Returns a mutated Character
        /// </summary>
        /// <param name="toMutate"></param>
        /// <param name="rand"></param>
        /// <returns></returns>
        private static char GetMutatedCharacter(char toMutate,
        System.Random rand)
        {
            // Uses the rand parameter, not the class field. Next(1, 4) yields 1 to 3, so an
            // upper-case base is replaced by one of the other three upper-case bases with equal
            // chance, and the inner throws are not reached.
            int i = rand.Next(1, 4);
            switch (toMutate)
            {
                case 'A':
                    switch (i)
                    {
                        case 1:
                            return 'T';
                        case 2:
                            return 'C';
                        case 3:
                            return 'G';
                        default:
                            throw new System.Exception("this should not happen");
                    }
                case 'T':
                    switch (i)
                    {
                        case 1:
                            return 'A';
                        case 2:
                            return 'C';
                        case 3:
                            return 'G';
                        default:
                            throw new System.Exception("this should not happen");
                    }
                case 'C':
                    switch (i)
                    {
                        case 1:
                            return 'T';
                        case 2:
                            return 'A';
                        case 3:
                            return 'G';
                        default:
                            throw new System.Exception("this should not happen");
                    }
                case 'G':
                    switch (i)
                    {
                        case 1:
                            return 'T';
                        case 2:
                            return 'C';
                        case 3:
                            return 'A';
                        default:
                            throw new System.Exception("this should not happen");
                    }
                // Lower-case letters and every other character land here and get any of the four
                // upper-case bases, drawn from 1 to 4, so 'a' can come back as 'A'.
                default:
                    i = rand.Next(1, 5);
                    switch (i)
                    {
                        case 1:
                            return 'T';
                        case 2:
                            return 'C';
                        case 3:
                            return 'G';
                        case 4:
                            return 'A';
                        default:
                            throw new System.Exception("this should not happen");
                    }
            }
        }
    }
}
