using System;
using System.Collections.Generic;

namespace Bio.Seq
{
    /// <summary>
    /// Class to trim NucleotideSequences.
    /// </summary>
    public class TrimNucleotideSequence
    {
        /// <summary>
        /// Takes a NucleotideSequences and delete X nucleotids from 5' and
        /// Y nucleotids from 3' side
        /// </summary>
        /// <param name="toTrim">NucleotideSequence to trim</param>
        /// <param name="toTrim5Prime">Number of chars to trim from 5' side</param>
        /// <param name="toTrim3Prime">Number of chars to trim from 3' side</param>
        /// <returns></returns>
        public static NucleotideSequence Trim_5Prime_and_3Prime(NucleotideSequence toTrim, int toTrim5Prime, int toTrim3Prime)
        {
            ISequence seq = toTrim.Sequence;
            // Null is returned when the two trims together would leave no base. With length 10,
            // trimming 4 and 6 gives null, while trimming 4 and 5 leaves one base.
            if ((toTrim3Prime + toTrim5Prime) >= toTrim.Length)
            {
                return null;
            }
            // Start and End stay null when the input has none. Otherwise they move inward: Start
            // 100 and End 199 trimmed by 5 and 3 give 105 and 196.
            int? startPosition = null;
            if (toTrim.Start != null)
            {
                startPosition = toTrim.Start + toTrim5Prime;
            }
            int? endPosition = null;
            if (toTrim.End != null)
            {
                endPosition = toTrim.End - toTrim3Prime;
            }
            NucleotideSequence ret = new NucleotideSequence(toTrim.Name, toTrim.ParentName, toTrim.Comment,
                toTrim.Sequence.SubSequence(toTrim5Prime, seq.Length - toTrim5Prime - toTrim3Prime), startPosition, endPosition);
            // Quality values are cut with the same offset and length, so bases and scores stay
            // aligned.
            if (toTrim.QualitySequence != null)
            {
                QualitySequence tempQuality = toTrim.QualitySequence;
                ret.QualitySequence = new QualitySequence(tempQuality.Name,
                    tempQuality.Sequence.SubSequence(toTrim5Prime, seq.Length - toTrim5Prime - toTrim3Prime));
            }
            return ret;
        }

        /// <summary>
        /// Takes a List of NucleotideSequences and delete X nucleotids from 5' and 
        /// Y nucleotids from 3' side
        /// </summary>
        /// <param name="toTrim">List of NucleotideSequences to trim</param>
        /// <param name="toTrim5Prime">Number of chars to trim from 5' side</param>
        /// <param name="toTrim3Prime">Number of chars to trim from 3' side</param>
        /// <returns>trimmed list</returns>
        public static List<NucleotideSequence> Trim_5Prime_and_3Prime(List<NucleotideSequence> toTrim, int toTrim5Prime, int toTrim3Prime)
        {
            // Sequences that are trimmed away remain as null entries, so the result has the same
            // count and order as the input.
            List<NucleotideSequence> ret = new List<NucleotideSequence>(toTrim.Count);
            for (int i = 0; i < toTrim.Count; i++)
            {
                ret.Add(Trim_5Prime_and_3Prime(toTrim[i], toTrim5Prime, toTrim3Prime));
            }
            return ret;
        }


        /// <summary>
        /// Takes a NucleotideSequence and deletes nucleotids till the polyASeed was sucessfully found.
        /// 
        /// 
        /// </summary>
        /// <param name="toTrim"></param>
        /// <param name="toTrim5Prime"></param>
        /// <param name="maxDistanceFrom3PrimeEnd"></param>
        /// <param name="polyASeedSize">number of A's i expect in a row.</param>
        /// <returns></returns>
        public static NucleotideSequence Trim_5Prime_and_3PrimePolyA(NucleotideSequence toTrim,
            int toTrim5Prime, int maxDistanceFrom3PrimeEnd, int polyASeedSize)
        {
            ISequence seq = toTrim.Sequence;
            // The allowed spacing between mismatches is half the seed size, using integer
            // division: a seed of 7 allows 3.
            int toTrim3Prime = PolyA_ToTrim3Prime(toTrim.Sequence, maxDistanceFrom3PrimeEnd,
                    polyASeedSize, polyASeedSize / 2);

            if ((toTrim3Prime + toTrim5Prime) >= toTrim.Length)
            {
                return null;
            }

            int? startPosition = null;
            if (toTrim.Start != null)
            {
                startPosition = toTrim.Start + toTrim5Prime;
            }
            int? endPosition = null;
            if (toTrim.End != null)
            {
                endPosition = toTrim.End - toTrim3Prime;
            }
            NucleotideSequence ret = new NucleotideSequence(toTrim.Name, toTrim.ParentName, toTrim.Comment,
                toTrim.Sequence.SubSequence(toTrim5Prime, seq.Length - toTrim5Prime - toTrim3Prime),
                startPosition, endPosition);
            if (toTrim.QualitySequence != null)
            {
                QualitySequence tempQuality = toTrim.QualitySequence;
                ret.QualitySequence =
                    new QualitySequence(tempQuality.Name,
                    tempQuality.Sequence.SubSequence(toTrim5Prime,
                    seq.Length - toTrim5Prime - toTrim3Prime));
            }
            return ret;
        }

        /// <summary>
        /// Takes a List of NucleotideSequences and deletes nucleotids till the polyASeed was sucessfully found.
        /// </summary>
        /// <param name="toTrim"></param>
        /// <param name="toTrim5Prime"></param>
        /// <param name="maxDistanceFrom3PrimeEnd"></param>
        /// <param name="polyASeedSize">number of A's i expect in a row.</param>
        /// <returns></returns>
        public static List<NucleotideSequence> Trim_5Prime_and_3PrimePolyA(List<NucleotideSequence> toTrim,
            int toTrim5Prime, int maxDistanceFrom3PrimeEnd, int polyASeedSize)
        {
            List<NucleotideSequence> ret = new List<NucleotideSequence>(toTrim.Count);
            for(int i=0; i < toTrim.Count;i++)
            {
                NucleotideSequence tempTrimmed = Trim_5Prime_and_3PrimePolyA(toTrim[i], toTrim5Prime,
                    maxDistanceFrom3PrimeEnd, polyASeedSize);
                // Null results are dropped here, so the output can be shorter than the input and
                // indices no longer match.
                if (tempTrimmed != null)
                {
                    ret.Add(tempTrimmed);
                }
            }
            return ret;
        }

        /// <summary>
        /// Algorithm that looks for a polyA region in an ISequnec
        /// </summary>
        /// <param name="seq"></param>
        /// <param name="maxDistanceFrom3PrimeEnd"></param>
        /// <param name="polyASeedSize"></param>
        /// <param name="maxDistanceBetweenTwoConsecutiveMismatches"></param>
        /// <returns>The end to trim from 3' side</returns>
        private static int PolyA_ToTrim3Prime(ISequence seq, int maxDistanceFrom3PrimeEnd,
            int polyASeedSize, int maxDistanceBetweenTwoConsecutiveMismatches)
        {
            int? lastMismatch = null;
            // lastMatch starts past the end of the sequence, so the first non-A found after the
            // seed never stops the scan. It only records that position.
            int lastMatch = seq.Length + maxDistanceBetweenTwoConsecutiveMismatches + 1;
            bool seedFound = false;
            int currentSeedSize = 0;
            //work the sequence from end to start
            for (int i = seq.Length - 1; i >= 0; i--)
            {
                // Only upper-case 'A' counts as a match, both here and while looking for the seed.
                if (seedFound)
                {
                    //everythime there is a mismatch,
                    //look if the distance to the last match fits the softRule
                    if (seq[i] != 'A')
                    {
                        //hardRule is broken
                        if ((lastMatch - i) < maxDistanceBetweenTwoConsecutiveMismatches)
                        {
                            // The scan stops when two non-A positions lie closer together than the
                            // allowed spacing. Example: with length 20, spacing 3 and non-A bases
                            // at 10 and then 8, lastMismatch is 11 and 9 bases are trimmed.
                            lastMismatch = lastMatch + 1;
                            break;
                        }
                        lastMatch = i;
                    }
                }
                else
                {
                    //look for the seed of n A's in a row
                    if (seq[i] == 'A')
                    {
                        // The seed is a run of consecutive A's counted from the 3' end. Any non-A
                        // resets it.
                        currentSeedSize++;
                        if (currentSeedSize >= polyASeedSize)
                        {
                            //hurray polyASeed found, now lets go for lastMismatch and lastMatch
                            seedFound = true;
                        }
                    }
                    else
                    {
                        currentSeedSize = 0;
                        // The search for a seed gives up once a non-A lies farther than
                        // maxDistanceFrom3PrimeEnd from the 3' end.
                        if ((seq.Length - i) > maxDistanceFrom3PrimeEnd)
                        {
                            break;
                        }
                    }
                }
            }
            // When no seed is found, or the scan runs out without a close pair of mismatches,
            // nothing is trimmed from the 3' side.
            if (lastMismatch == null)
                return 0;
            return seq.Length - lastMismatch.Value;
        }
    }
}
