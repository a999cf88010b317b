using System;

namespace Bio.Seq
{
    /// <summary>
    /// Validator for DNA alphabet containing ATCGNYRWSKMBDHV in upper and lower case
    /// </summary>
    public class DNASequenceValidator_ATCGNYRWSKMBDHV
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for DNA alphabet containing ATCGNYRWSKMBDHV in upper and lower case.        
        /// </summary>
        /// <param name="sequence">Sequence being validated.</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            // An empty sequence passes, because the loop never runs and nothing is rejected.
            for (int i = 0; i < sequence.Length; ++i)
            {
                // Accepts the four bases, N and the ambiguity letters B, D, H, K, M, R, S, V, W
                // and Y, in either case. 'U' and the gap sign '-' fall to the default and fail.
                switch (sequence[i])
                {
                    case ('A'):
                    case ('a'):
                    case ('C'):
                    case ('c'):
                    case ('G'):
                    case ('g'):
                    case ('N'):
                    case ('n'):
                    case ('T'):
                    case ('t'):
                    case ('B'):
                    case ('b'):
                    case ('D'):
                    case ('d'):
                    case ('H'):
                    case ('h'):
                    case ('K'):
                    case ('k'):
                    case ('M'):
                    case ('m'):
                    case ('R'):
                    case ('r'):
                    case ('S'):
                    case ('s'):
                    case ('V'):
                    case ('v'):
                    case ('W'):
                    case ('w'):
                    case ('Y'):
                    case ('y'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            // Stops at the first character outside the alphabet, so a bad first
                            // character costs one step.
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the given sequence info for DNA sequence validation. 
        /// All rules should apply and the count should be greater than 0. There are no other 
        /// restrictions for DNA to have 'u' or 't'.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>true - if the sequene passes the check.
        /// false - if the sequence fails the check.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            // Anything that is not an INucSeqInfo is rejected rather than checked.
            if (sequenceInfo is INucSeqInfo)
            {
                INucSeqInfo seqInfo = (sequenceInfo as INucSeqInfo);

                // Unlike the per-character check, statistics with zero characters fail.
                if (seqInfo.Count_AllChar < 1)
                {
                    return false;
                }

                // Check the biased count and return the first count greater than 0.
                if (seqInfo.Count_Invalid > 0 || seqInfo.Count_U > 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates for DNA alphabet containing ATCGNYRWSKMBDHV in upper and lower case.        
        /// </summary>
        /// <param name="c">Character being validated</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            // This set has to match the one in IsValid(ISequence) above. Otherwise a sequence and
            // its own characters would be judged differently.
            switch (c)
            {
                case ('a'):
                case ('c'):
                case ('g'):
                case ('n'):
                case ('t'):
                case ('A'):
                case ('C'):
                case ('G'):
                case ('N'):
                case ('T'):
                case ('B'):
                case ('b'):
                case ('D'):
                case ('d'):
                case ('H'):
                case ('h'):
                case ('K'):
                case ('k'):
                case ('M'):
                case ('m'):
                case ('R'):
                case ('r'):
                case ('S'):
                case ('s'):
                case ('V'):
                case ('v'):
                case ('W'):
                case ('w'):
                case ('Y'):
                case ('y'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Validator for DNA alphabet containing upper case ATCGNYRWSKMBDHV
    /// </summary>
    public class DNASequenceValidator_UppercaseATCGNYRWSKMBDHV
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for DNA alphabet containing upper case ATCGNYRWSKMBDHV.        
        /// </summary>
        /// <param name="sequence">Sequence being validated.</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            for (int i = 0; i < sequence.Length; ++i)
            {
                // Upper case only: 'a' fails here even though 'A' passes. Lower-case input has to
                // be upper-cased first, for example with ISequence.ToUpper.
                switch (sequence[i])
                {
                    case ('A'):
                    case ('C'):
                    case ('G'):
                    case ('N'):
                    case ('T'):
                    case ('B'):
                    case ('D'):
                    case ('H'):
                    case ('K'):
                    case ('M'):
                    case ('R'):
                    case ('S'):
                    case ('V'):
                    case ('W'):
                    case ('Y'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the given sequence info for DNA sequence validation. 
        /// All rules should apply and the count should be greater than 0. There are no other 
        /// restrictions for DNA to have 'u' or 't'.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>true - if the sequene passes the check.
        /// false - if the sequence fails the check.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            if (sequenceInfo is INucSeqInfo)
            {
                INucSeqInfo seqInfo = (sequenceInfo as INucSeqInfo);

                if (seqInfo.Count_AllChar < 1)
                {
                    return false;
                }

                // Check the biased count and return the first count greater than 0.
                if (seqInfo.Count_Invalid > 0 || seqInfo.Count_U > 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates for DNA alphabet containing ACGTNYRWSKMBDHV.        
        /// </summary>
        /// <param name="c">Character being validated</param>
        /// <returns>
        /// true - if the sequence passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            // Upper case only, matching IsValid(ISequence) in this class.
            switch (c)
            {
                case ('A'):
                case ('C'):
                case ('G'):
                case ('N'):
                case ('T'):
                case ('B'):
                case ('D'):
                case ('H'):
                case ('K'):
                case ('M'):
                case ('R'):
                case ('S'):
                case ('V'):
                case ('W'):
                case ('Y'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Validator for DNA alphabet containing atcgn
    /// </summary>
    public class DNASequenceValidator_ATCGN
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for DNA alphabet containing atcgn.        
        /// </summary>
        /// <param name="sequence">Sequence being validated.</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            for (int i = 0; i < sequence.Length; ++i)
            {
                // Accepts A, C, G, T and N in either case. Ambiguity letters such as R or Y fail.
                switch (sequence[i])
                {
                    case ('A'):
                    case ('a'):
                    case ('C'):
                    case ('c'):
                    case ('G'):
                    case ('g'):
                    case ('N'):
                    case ('n'):
                    case ('T'):
                    case ('t'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the given sequence info for DNA sequence validation. 
        /// All rules should apply and the count should be greater than 0. There are no other 
        /// restrictions for DNA to have 'u' or 't'.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>true - if the sequene passes the check.
        /// false - if the sequence fails the check.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            if (sequenceInfo is INucSeqInfo)
            {
                INucSeqInfo seqInfo = (sequenceInfo as INucSeqInfo);

                if (seqInfo.Count_AllChar < 1)
                {
                    return false;
                }

                // Check the biased count and return the first count greater than 0.
                if (seqInfo.Count_Invalid > 0 || 
                    seqInfo.Count_Special > 0 || seqInfo.Count_U > 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates for DNA alphabet containing atcgn.        
        /// </summary>
        /// <param name="c">Character being validated</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            switch (c)
            {
                case ('a'):
                case ('c'):
                case ('g'):
                case ('n'):
                case ('t'):
                case ('A'):
                case ('C'):
                case ('G'):
                case ('N'):
                case ('T'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Validator for RNA alphabet containing acgnu.
    /// </summary>
    public class RNASequenceValidator_ACGUN
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for RNA alphabet containing acgnu.
        /// </summary>
        /// <param name="sequence">Sequence being validated.</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {            
            for (int i = 0; i < sequence.Length; ++i)
            {
                // Accepts A, C, G, U and N in either case. T counts as invalid here.
                switch (sequence[i])
                {
                    case ('A'):
                    case ('a'):
                    case ('C'):
                    case ('c'):
                    case ('G'):
                    case ('g'):
                    case ('N'):
                    case ('n'):
                    case ('U'):
                    case ('u'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the given sequence info for ambiguous RNA validation. 
        /// All rules should apply and the count should be greater than 0. There are no other 
        /// restrictions for RNA to have 'u' or 't'.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>true - if the sequene passes the check.
        /// false - if the sequence fails the check.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            if (sequenceInfo is INucSeqInfo)
            {
                INucSeqInfo seqInfo = (sequenceInfo as INucSeqInfo);

                if (seqInfo.Count_AllChar < 1)
                {
                    return false;
                }

                // Check the biased count and return the first count greater than 0.
                if (seqInfo.Count_Invalid > 0 || 
                    seqInfo.Count_Special > 0 || seqInfo.Count_T > 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates for RNA alphabet containing acgnu.
        /// </summary>
        /// <param name="c">Character being validated</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            switch (c)
            {
                case ('a'):
                case ('c'):
                case ('g'):
                case ('n'):
                case ('u'):
                case ('A'):
                case ('C'):
                case ('G'):
                case ('N'):
                case ('U'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }
            return false;
        }

        #endregion
    }
    
    /// <summary>
    /// Validator for RNA alphabet containing acgu
    /// </summary>
    public class RNASequenceValidator_ACGU
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for RNA alphabet containing acgu.
        /// </summary>
        /// <param name="sequence">Sequence being validated.</param>
        /// <returns>
        /// true - if the sequence passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            for (int i = 0; i < sequence.Length; ++i)
            {
                // The strictest RNA set: A, C, G and U only, so N fails as well.
                switch (sequence[i])
                {
                    case ('A'):
                    case ('a'):
                    case ('C'):
                    case ('c'):
                    case ('G'):
                    case ('g'):                    
                    case ('U'):
                    case ('u'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the given sequence info for RNA sequence validation. 
        /// All rules should apply and the count should be greater than 0. There are no other 
        /// restrictions for RNA to have 'u' or 't'.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>true - if the sequene passes the check.
        /// false - if the sequence fails the check.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            if (sequenceInfo is INucSeqInfo)
            {
                INucSeqInfo seqInfo = (sequenceInfo as INucSeqInfo);

                if (seqInfo.Count_AllChar < 1)
                {
                    return false;
                }

                // Check the biased count and return the first count greater than 0.
                if (seqInfo.Count_N > 0 || seqInfo.Count_Invalid > 0 || 
                    seqInfo.Count_Special > 0 || seqInfo.Count_T > 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates for RNA alphabet containing acgu.
        /// </summary>
        /// <param name="c">character being validated</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            switch (c)
            {
                case ('a'):                
                case ('c'):                
                case ('g'):                
                case ('u'):                
                case ('A'):
                case ('C'):
                case ('G'):                
                case ('U'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Validator for DNA alphabet containing atcg.
    /// </summary>
    public class DNASequenceValidator_ATCG
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for DNA alphabet containing atcg.
        /// </summary>
        /// <param name="sequence">
        /// Sequence being validated.
        /// </param>
        /// <returns>
        /// true - if the sequence passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            for (int i = 0; i < sequence.Length; ++i)
            {
                // The strictest DNA set: A, C, G and T only, so N, ambiguity letters and U all
                // fail.
                switch (sequence[i])
                {
                    case ('A'):
                    case ('a'):
                    case ('C'):
                    case ('c'):
                    case ('G'):
                    case ('g'):                    
                    case ('T'):
                    case ('t'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the given sequence info for DNA sequence validation. 
        /// All rules should apply and the count should be greater than 0. There are no other 
        /// restrictions for DNA to have 'u' or 't'.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>true - if the sequene passes the check.
        /// false - if the sequence fails the check.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            if (sequenceInfo is INucSeqInfo)
            {
                INucSeqInfo seqInfo = (sequenceInfo as INucSeqInfo);

                if (seqInfo.Count_AllChar < 1)
                {
                    return false;
                }

                // Check the biased count and return the first count greater than 0.
                if (seqInfo.Count_N > 0 || seqInfo.Count_Invalid > 0 || 
                    seqInfo.Count_Special > 0 || seqInfo.Count_U > 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates for DNA alphabet containing acgt.
        /// </summary>
        /// <param name="c">Character being validated</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            switch (c)
            {
                case ('a'):                
                case ('c'):                
                case ('g'):                
                case ('t'):                
                case ('A'):
                case ('C'):
                case ('G'):                
                case ('T'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }

            return false;
        }

        #endregion
    }


    /// <summary>
    /// Validator for DNA alphabet containing atcg-
    /// </summary>
    public class DNASequenceValidator_ATCGIndel
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates for DNA alphabet containing atcg-
        /// </summary>
        /// <param name="sequence">
        /// Sequence being validated.
        /// </param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            for (int i = 0; i < sequence.Length; ++i)
            {
                switch (sequence[i])
                {
                    // '-' is accepted as a gap, so aligned sequences pass. N and ambiguity letters
                    // still fail.
                    case ('-'):
                    case ('A'):
                    case ('a'):
                    case ('C'):
                    case ('c'):
                    case ('G'):
                    case ('g'):
                    case ('T'):
                    case ('t'):
                        {
                            // nothing, continue checking.
                            break;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return true;
        }

        /// <summary>
        /// Validation of sequence info is not supported by this validator.
        /// </summary>
        /// <param name="sequenceInfo">SequenceInfo being validated.</param>
        /// <returns>Never returns; always throws.</returns>
        public bool IsValid(ISeqInfo sequenceInfo)
        {
            // Statistics-based checks always throw InvalidOperationException here. Callers using
            // this validator must use the sequence or character overloads instead.
            throw new InvalidOperationException ("Method not implemented");
        }

        /// <summary>
        /// Validates for DNA alphabet containing atcg-
        /// </summary>
        /// <param name="c">Character being validated</param>
        /// <returns>
        /// true - if the sequene passes the check.
        /// false - if the sequence fails the check (contains
        /// invalid symbols).         
        /// </returns>
        public bool IsValid(char c)
        {
            switch (c)
            {
                case ('-'):
                case ('a'):                
                case ('c'):                
                case ('g'):                
                case ('t'):                
                case ('A'):
                case ('C'):
                case ('G'):
                case ('T'):
                    {
                        // nothing, continue checking.
                        return true;
                    }
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Sequence validator that accepts every sequence,
    /// sequence info and character. This can e.g. be a DNA, RNA, protein,
    /// allele, or quality sequence.
    /// </summary>
    public class SequenceValidator_AllValid
        : ISequenceValidator
    {
        #region ISequenceValidator Members

        /// <summary>
        /// Validates the given sequence.
        /// </summary>
        /// <param name="sequence">Sequence being validated.</param>
        /// <returns>
        /// true - if the sequence passes the check.
        /// </returns>
        public bool IsValid(ISequence sequence)
        {
            // Accepts everything, including empty sequences, without reading the input. A null
            // argument therefore also returns true here.
            return true;
        }

        public bool IsValid(ISeqInfo sequenceInfo)
        {
            return true;
        }

        public bool IsValid(char c)
        {
            return true;
        }

        #endregion
    }
}
