using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bio.Seq;

namespace Bio.Alignment.Pairwise
{
    public class PairwiseAlignmentFormater_Blast: IAlignmentFormater
    {    
        private PairwiseAlignment alignment;
        private ISequence similaritySequence;
        private string printAlignment;
        private Dictionary<char, bool> badChars;
        public PairwiseAlignmentFormater_Blast(PairwiseAlignment alignment)
        {
            this.alignment = alignment;
            badChars = new Dictionary<char, bool>();
            badChars.Add('n', true);
            badChars.Add('N', true);
            badChars.Add('X', true);
            badChars.Add('x', true);
            // Unlike the WaterEmboss formatter, the gap char is in this set, so gap columns are
            // blanked by the same lookup.
            badChars.Add('-', true);
        }
        /// <summary>
        /// Access a position as an array of chars.
        /// </summary>
        /// <returns>Returns an array of chars where
        /// the first position is the database sequence char
        /// the second is the conservation char.
        /// the third is the query sequence char.
        /// at the given position.</returns>
        public char[] IndexAccess(int index)
        {
            //The char at this position (array: [Database, Identity, Query])
            char[] c = new char[3];
            c[0] = alignment.DatabaseSequence[index];
            c[2] = alignment.QuerySequence[index];
            if (badChars.ContainsKey(c[0]) || badChars.ContainsKey(c[1]))
            {
                c[1] = ' ';
            }
            else
            {
                // Mismatches are blank too, so '|' marks identical columns only: A over A gives
                // '|', and A over G gives ' '.
                c[1] = c[0] == c[2] ? '|' : ' ';
            }
            return c;
        }
        /// <summary>
        /// Create the similarity sequence with
        /// the '|' or ' ' chars.
        /// </summary>
        private void CreateSimilaritySequence()
        {
            similaritySequence = SequenceFactory.GetDefaultSequence();
            // Preset to one char per column. The result has exactly alignment.Length chars.
            similaritySequence.Capacity = alignment.Length;
            for (int i = 0; i < alignment.Length; i++)
            {
                // A gap or listed character in either sequence blanks the column.
                if (badChars.ContainsKey(alignment.QuerySequence[i]) || badChars.ContainsKey(alignment.DatabaseSequence[i]))
                {
                    similaritySequence.Append(' ');
                }
                else
                {
                    similaritySequence.Append(alignment.DatabaseSequence[i] == alignment.QuerySequence[i] ? '|' : ' ');
                }
            }
        }
        /// <summary>
        /// Print the alignment as described in pairwise Alignment format.
        /// </summary>
        /// <returns>Returns the alignment as a string.</returns>
        public string PrintAlignment()
        {
            // The similarity line must be built before the three lines are joined.
            if (similaritySequence == null)
            {
                CreateSimilaritySequence();
            }
            // Built once and cached, so later changes to the alignment are not reflected.
            if (printAlignment == null)
            {
                StringBuilder sb = new StringBuilder("");
                sb.AppendLine(alignment.DatabaseSequence.ToString());
                sb.AppendLine(similaritySequence.ToString());
                sb.AppendLine(alignment.QuerySequence.ToString());
                printAlignment = sb.ToString();
            }
            return printAlignment;

        }
        /// <summary>
        /// Get the similarity sequence.
        /// </summary>
        public ISequence SimilaritySequence
        {
            get
            {
                // Built on first access and shared with PrintAlignment.
                if (similaritySequence == null)
                {
                    CreateSimilaritySequence();
                }
                return similaritySequence;
            }
        }


    }
}
