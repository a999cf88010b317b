using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Bio.Alignment.Pairwise;

namespace Bio.IO.Alignment
{
    /// <summary>
    /// Writes alignment containers as ASCII text, one container after another. A container
    /// (a single PairwiseNucleotideSequenceAlignment, or a CompositePairwiseNucleotideSequenceAlignment
    /// written as one container holding its parts in order) is:
    /// <code>
    /// alignment &lt;number of parts&gt;
    /// </code>
    /// then per part these nine lines:
    /// <code>
    /// database &lt;DatabaseParent: the whole FASTA header line, may hold spaces&gt;
    /// query &lt;QueryParent: the whole FASTA header line, may hold spaces&gt;
    /// strand &lt;+/+ (PlusPlusStrand) or +/- (query reverse complemented)&gt;
    /// database_position &lt;StartDatabase&gt; &lt;EndDatabase&gt; &lt;LengthDatabaseParent&gt;
    /// query_position &lt;StartQuery&gt; &lt;EndQuery&gt; &lt;LengthQueryParent&gt;
    /// score &lt;Score&gt;
    /// &lt;aligned database row, '-' for gaps&gt;
    /// &lt;similarity row: '|' identical, '.' mismatch, ' ' gap or N/X&gt;
    /// &lt;aligned query row, '-' for gaps&gt;
    /// </code>
    /// and after the last part one empty line. A keyword and its value are separated by one
    /// space; a name is the rest of the line. Positions are 1-based and inclusive; for strand +/-
    /// the query positions and the query row are those of the reverse complemented query. Numbers
    /// use the invariant culture; a null score or parent length is written as nothing. The three
    /// rows have equal length and are empty for a part with no columns.
    /// </summary>
    public class PairwiseSequenceAlignmentWriter
    {
        private StreamWriter sw;

        /// <summary>
        /// The caller opens and closes the stream.
        /// </summary>
        public PairwiseSequenceAlignmentWriter(StreamWriter sw)
        {
            this.sw = sw;
        }

        public void WriteAlignments(List<IPairwiseAlignmentContainer> alignments)
        {
            foreach (IPairwiseAlignmentContainer container in alignments)
            {
                List<PairwiseNucleotideSequenceAlignment> parts;
                if (container is CompositePairwiseNucleotideSequenceAlignment)
                {
                    parts = ((CompositePairwiseNucleotideSequenceAlignment)container).Alignments;
                }
                else
                {
                    parts = new List<PairwiseNucleotideSequenceAlignment>();
                    parts.Add((PairwiseNucleotideSequenceAlignment)container);
                }

                sw.WriteLine("alignment {0}", parts.Count);
                foreach (PairwiseNucleotideSequenceAlignment pw in parts)
                {
                    sw.WriteLine("database " + pw.DatabaseParent);
                    sw.WriteLine("query " + pw.QueryParent);
                    sw.WriteLine("strand " + (pw.PlusPlusStrand ? "+/+" : "+/-"));
                    sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "database_position {0} {1} {2}", pw.StartDatabase, pw.EndDatabase, pw.LengthDatabaseParent));
                    sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "query_position {0} {1} {2}", pw.StartQuery, pw.EndQuery, pw.LengthQueryParent));
                    sw.WriteLine("score " + (pw.Score.HasValue ? pw.Score.Value.ToString("R", CultureInfo.InvariantCulture) : ""));
                    sw.WriteLine(pw.Alignment.DatabaseSequence.ToString());
                    sw.WriteLine(pw.Alignment.SimilaritySequence.ToString());
                    sw.WriteLine(pw.Alignment.QuerySequence.ToString());
                }
                sw.WriteLine();
            }
        }
    }
}
