using System;
using Bio.Seq;

namespace Bio.Repetitive
{
    public class LogRepetitiveUtility
    {
        private class NormalisingWindow
        {
            private int countValid;
            private int summaryScore;
            private int windowSize;

            /* ********************************  */
            /* * Constructors               * */
            /* ********************************  */
            public NormalisingWindow(int normalisingWindowSize)
            {
                windowSize = normalisingWindowSize;
            }

            /* ********************************  */
            /* * Methods                    * */
            /* ********************************  */

            public void AddLogScore(byte toAdd)
            {
                // The value 254 marks an unknown score; it is left out of both the sum and the
                // valid count.
                if (toAdd != 254)
                {
                    countValid++;
                    summaryScore += toAdd;
                }
            }
            public void RemoveLogScore(byte toRemove)
            {
                if (toRemove != 254)
                {
                    // A removal has to mirror its earlier add, including the 254 check, or the
                    // count and sum drift apart.
                    summaryScore -= toRemove;
                    countValid--;
                }
            }
            public byte GetScore()
            {
                /*LogScores that have unknown valued are uncounted. To be able to use the likelihood area even if there are
                 * unknown statements in the zone, we demand that 1/3 of the score is known.
                 */
                if ((float)countValid / (float)windowSize < 0.3333f)
                    return 254;
                // The average of the known scores, rounded. The threshold above guarantees
                // countValid is greater than zero here, as long as windowSize is positive.
                return (byte)System.Math.Round((double)summaryScore / (double)countValid, 0);
            }
        }

        /// <summary>
        /// Smooths a log score sequence with a sliding window of the given size
        /// </summary>
        /// <param name="sequence"></param>
        /// <param name="normaliserWindowSize"></param>
        /// <returns></returns>
        public static ISequence NormaliseSequence(ISequence sequence, int normaliserWindowSize)
        {
         
            NormalisingWindow normaliser = new NormalisingWindow(normaliserWindowSize);
            // The window is split around the centre. Example: a size of 5 gives offsetDim 2 and
            // offsetInc 3.
            int offsetDim = normaliserWindowSize / 2;
            int offsetInc = normaliserWindowSize - offsetDim;
            ISequence result = SequenceFactory.GetDefaultSequence();

            //initialise normaliser with first values, position 0 until windowSize
            for (int i = 0; i < normaliserWindowSize; i++)
            {
                // The sequence must be at least as long as the window, or the indexer goes out of
                // range.
                normaliser.AddLogScore((byte)sequence[i]);
            }
            //integrate the value into the result
            for (int i = 0; i < offsetInc; i++)
            {
                // The first window's score is repeated for the leading positions whose window
                // would reach past the start.
                result.Append(normaliser.GetScore());
            }

            //go on sliding the window over the whole sequence
            for (int index = normaliserWindowSize; index < sequence.Length; index++)
            {
                //slide to the right
                normaliser.AddLogScore((byte)sequence[index]);
                // Scores are added before they are removed; the score is only read after both
                // steps.
                normaliser.RemoveLogScore((byte)sequence[index - normaliserWindowSize]);
                result.Append(normaliser.GetScore());
            }
           

            // The last window's score is repeated for the trailing positions.
            for (int i = 0; i < offsetDim; i++)
            {
                result.Append(normaliser.GetScore());
            }

            // The output has offsetInc + (length − window) + offsetDim = length entries, so this
            // check only fires if that arithmetic breaks.
            if (result.Length != sequence.Length)
            {
                throw new DataMisalignedException("the logodd sequence does not have the same size than the original sequence");
            }
            return result;
        }
    }
}
