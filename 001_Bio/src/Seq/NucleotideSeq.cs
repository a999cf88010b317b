/*
 * Classifies nucleotide text by which character group it uses, builds reverse complements of
 * strings, ISequence values and named sequences, and renames lists of named sequences. The two
 * GetSequenceCharacterKind overloads share one switch and one precedence order, and differ only in
 * input type. The named and list overloads of GetReverseComplement hand the bases to the ISequence
 * overload and apply one affix rule to the name. RenameSequences applies that same affix rule but
 * leaves the bases alone. Every method is static, and the class holds no state.
 */
using System.Collections.Generic;
using System;
using System.Text;

namespace Bio.Seq
{
    public class NucleotideSeq
    {
        /// <summary>
        /// Scans the whole string, setting one flag per character group, then reports the widest
        /// group seen, with invalid characters taking precedence over all others. Example: "ACGN"
        /// sets the ATCG and N flags and returns ATUCGXN, "ACGR" returns ATUCGXNYRWSMKBDHV, and
        /// "AC-G" returns InvalidChar. A null string throws NullReferenceException at
        /// sequence.Length.
        /// </summary>
        public static SequenceCharacterKind GetSequenceCharacterKind(string sequence)
        {
            // Each flag records only whether at least one character of its group occurred; no
            // counts are kept.
            bool containATUCG = false;
            bool containsN = false;
            bool containIUPAC = false;
            bool containsInvalid = false;

            for (int i = 0; i < sequence.Length; i++)
            {
                // Each case label matches one exact character, so upper and lower case are both
                // listed; digits, gaps, whitespace and any other unlisted character fall to
                // default.
                switch (sequence[i])
                {
                    //A T U G C
                    case'A':
                    case 'C':
                    case 'G':
                    case 'T':
                    case 'a':
                    case 'c':
                    case 'g':
                    case 't':
                        containATUCG = true;
                        break;
                    
                    //A T U G C N X
                    case 'N':
                    // U and u set the same flag as N and X, so "ACGU" is classified as ATUCGXN
                    // rather than ATCG.
                    case 'U':
                    case 'X':
                    case 'n':
                    case 'u':
                    case 'x':
                        containsN = true;
                        break;
                        
                    //A T U G C N X R Y W S M K B D H V
                    case'B':
                    case'D':
                    case'H':
                    case'K':
                    case'M':
                    case'R':
                    case'S':
                    case'V':
                    case'W':
                    case'Y':
                    case'b':
                    case'd':
                    case'h':
                    case 'k':
                    case'm':
                    case'r':
                    case's':
                    case'v':
                    case'w':
                    case'y':
                        containIUPAC = true;
                        break;

                    default:
                        containsInvalid = true;
                        break;
                }
            }
            // The checks run from the widest group to the narrowest, so the first set flag decides
            // the result however often each group occurred.
            if(containsInvalid == true)
            {
                return SequenceCharacterKind.InvalidChar;
            }
            else if(containIUPAC == true)
            {
                return SequenceCharacterKind.ATUCGXNYRWSMKBDHV;
            }
            else if (containsN == true)
            {
                return SequenceCharacterKind.ATUCGXN;
            }
            else if (containATUCG == true)
            {
                return SequenceCharacterKind.ATCG;
            }
            else
            {
                // Reached only for an empty string, because any character sets at least one flag.
                throw new Exception("Fall threw the testing routine");
            }
        }

        /// <summary>
        /// Same classification as the string overload, reading characters through the ISequence
        /// indexer, with the same precedence and the same exception for an empty sequence.
        /// </summary>
        public static SequenceCharacterKind GetSequenceCharacterKind(ISequence sequence)
        {
            bool containATUCG = false;
            bool containsN = false;
            bool containIUPAC = false;
            bool containsInvalid = false;

            for (int i = 0; i < sequence.Length; i++)
            {
                switch (sequence[i])
                {
                    //A T U G C
                    case 'A':
                    case 'C':
                    case 'G':
                    case 'T':
                    case 'a':
                    case 'c':
                    case 'g':
                    case 't':
                        containATUCG = true;
                        break;

                    //A T U G C N X
                    case 'N':
                    // As in the string overload, U groups with N and X here.
                    case 'U':
                    case 'X':
                    case 'n':
                    case 'u':
                    case 'x':
                        containsN = true;
                        break;

                    //A T U G C N X R Y W S M K B D H V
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
                        containIUPAC = true;
                        break;

                    default:
                        containsInvalid = true;
                        break;
                }
            }
            if (containsInvalid)
            {
                return SequenceCharacterKind.InvalidChar;
            }
            else if (containIUPAC)
            {
                return SequenceCharacterKind.ATUCGXNYRWSMKBDHV;
            }
            else if (containsN)
            {
                return SequenceCharacterKind.ATUCGXN;
            }
            else if (containATUCG)
            {
                return SequenceCharacterKind.ATCG;
            }
            else
            {
                throw new Exception("Fall threw the testing routine");
            }
        }

        /// <summary>
        /// Pairs the reverse complement of the bases, built by the ISequence overload, with a name
        /// extended by prePostfix: appended when postfix is true, prepended otherwise. Example:
        /// name "chr1" with prePostfix "_rc" gives "chr1_rc" for true and "_rcchr1" for false. An
        /// invalid base throws before any name is built.
        /// </summary>
        public static INucleotideSequence GetReverseComplement(INucleotideSequence singleSequence, string prePostfix, bool postfix)
        {
            ISequence sequence = NucleotideSeq.GetReverseComplement(singleSequence.Sequence);
            string name = singleSequence.Name;
            if (postfix)
            {
                name += prePostfix;
            }
            else
            {
                // String.Insert throws ArgumentNullException for a null prePostfix, whereas the +=
                // above treats null as empty.
                name = name.Insert(0, prePostfix);
            }

            return new NucleotideSequence(name, sequence);
        }
        
        /// <summary>
        /// Walks from the last character to the first so the output comes out reversed. Output is
        /// always upper case: "acgN" gives "NCGT". W and S are their own complements, and U gives A.
        /// </summary>
        public static string GetReverseComplement(string sequence)
        {
            StringBuilder readSequence = new StringBuilder("");

            // Starting at the last index makes plain forward appends produce the reversed order:
            // "AcY" is read as Y, c, A and yields "RGT". An empty string skips the loop and
            // returns an empty string.
            for (int c = sequence.Length - 1; c >= 0; c--)
            {
                switch (sequence[c])
                {
                    case 'A':
                    case 'a':
                        readSequence.Append('T');
                        break;
                    case 'T':
                    case 't':
                    case 'U':
                    case 'u':
                        readSequence.Append('A');
                        break;
                    case 'C':
                    case 'c':
                        readSequence.Append('G');
                        break;
                    case 'G':
                    case 'g':
                        readSequence.Append('C');
                        break;
                    // This overload has no case for X, so it reaches the default and throws.
                    case 'N':
                    case 'n':
                        readSequence.Append('N');
                        break;
                    case 'Y':
                    case 'y':
                        readSequence.Append('R');
                        break;
                    case 'R':
                    case 'r':
                        readSequence.Append('Y');
                        break;
                    case 'W':
                    case 'w':
                        readSequence.Append('W');
                        break;
                    case 'S':
                    case 's':
                        readSequence.Append('S');
                        break;
                    case 'K':
                    case 'k':
                        readSequence.Append('M');
                        break;
                    case 'M':
                    case 'm':
                        readSequence.Append('K');
                        break;
                    case 'B':
                    case 'b':
                        readSequence.Append('V');
                        break;
                    case 'D':
                    case 'd':
                        readSequence.Append('H');
                        break;
                    case 'H':
                    case 'h':
                        readSequence.Append('D');
                        break;
                    case 'V':
                    case 'v':
                        readSequence.Append('B');
                        break;
                    default:
                        // Throwing mid-loop abandons the builder, so the caller gets only the
                        // exception and no truncated result.
                        throw new Exception("Sequence contains invalid character, in get reverse complement");
                }
            }
            return readSequence.ToString();
        }

        /// <summary>
        /// Fills the empty sequence obtained from NewSequence, reading the input backwards. Unlike
        /// the string overload, X maps to N. U, as there, gives A.
        /// </summary>
        public static ISequence GetReverseComplement(ISequence sequence)
        {
            ISequence newSequence = sequence.NewSequence();

            // Example: "gatx" is read as x, t, a, g and produces "NATC". An empty input returns
            // the new sequence with nothing appended.
            for (int c = sequence.Length - 1; c >= 0; c--)
            {
                switch (sequence[c])
                {
                    case 'A':
                    case 'a':
                        newSequence.Append('T');
                        break;
                    case 'T':
                    case 't':
                    case 'U':
                    case 'u':
                        newSequence.Append('A');
                        break;
                    case 'C':
                    case 'c':
                        newSequence.Append('G');
                        break;
                    case 'G':
                    case 'g':
                        newSequence.Append('C');
                        break;
                    // Accepting X here matches GetSequenceCharacterKind, which puts X in the same
                    // group as N.
                    case 'N':
                    case 'X':
                    case 'n':
                    case 'x':
                        newSequence.Append('N');
                        break;
                    case 'Y':
                    case 'y':
                        newSequence.Append('R');
                        break;
                    case 'R':
                    case 'r':
                        newSequence.Append('Y');
                        break;
                    case 'W':
                    case 'w':
                        newSequence.Append('W');
                        break;
                    case 'S':
                    case 's':
                        newSequence.Append('S');
                        break;
                    case 'K':
                    case 'k':
                        newSequence.Append('M');
                        break;
                    case 'M':
                    case 'm':
                        newSequence.Append('K');
                        break;
                    case 'B':
                    case 'b':
                        newSequence.Append('V');
                        break;
                    case 'D':
                    case 'd':
                        newSequence.Append('H');
                        break;
                    case 'H':
                    case 'h':
                        newSequence.Append('D');
                        break;
                    case 'V':
                    case 'v':
                        newSequence.Append('B');
                        break;
                    default:
                        // On an invalid character the partly filled newSequence is dropped, and
                        // only the exception reaches the caller.
                        throw new Exception("Sequence contains invalid character, in get reverse complement");
                }
            }
            return newSequence;
        }
      

        /// <summary>
        /// Applies the single-sequence overload to each item in list order, so output index i holds
        /// the reverse complement of input i, renamed by the same affix rule. An empty list returns
        /// an empty list. An exception on any item aborts the call, and no partial list is
        /// returned.
        /// </summary>
        public static List<INucleotideSequence> GetReverseComplement(List<INucleotideSequence> sequences, string prePostfix, bool postfix)
        {
            List<INucleotideSequence> newListOfSequences = new List<INucleotideSequence>();

            foreach (INucleotideSequence singleSequence in sequences)
            {
                newListOfSequences.Add(GetReverseComplement(singleSequence, prePostfix, postfix));
            }
            return newListOfSequences;
        }

        /// <summary>
        /// Builds new NucleotideSequence objects with affixed names, optionally replacing spaces
        /// with underscores, and keeps the input order.
        /// </summary>
        public static List<INucleotideSequence> RenameSequences(List<INucleotideSequence> sequences, string prePostFix, bool postfix, bool replaceSpace)
        {
            // Capacity matches the input count because exactly one output is added per input.
            List<INucleotideSequence> sequencesOut = new List<INucleotideSequence>(sequences.Count);

            foreach (INucleotideSequence singleSequence in sequences)
            {
                string name = singleSequence.Name;
                if (postfix)
                {
                    name += prePostFix;
                }
                else
                {
                    name = name.Insert(0, prePostFix);
                }
                // Space replacement runs after the affix is added, so spaces inside prePostFix are
                // replaced too: name "my seq" with prePostFix " v2" and postfix true becomes
                // "my_seq_v2".
                if (replaceSpace)
                {
                    name = name.Replace(' ', '_');
                }
                // Only the name changes; the existing Sequence is passed on without being
                // complemented.
                sequencesOut.Add(new NucleotideSequence(name, singleSequence.Sequence));
            }

            return sequencesOut;
        }
    }
}
