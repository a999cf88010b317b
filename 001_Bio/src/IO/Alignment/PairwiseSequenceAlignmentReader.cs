using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.IO.Alignment
{
    /// <summary>
    /// Reads the alignment containers that PairwiseSequenceAlignmentWriter writes (the format is
    /// in its summary). A container of one part is read as a PairwiseNucleotideSequenceAlignment,
    /// one of several parts as a CompositePairwiseNucleotideSequenceAlignment. The caller opens
    /// and closes the stream.
    /// </summary>
    public class PairwiseSequenceAlignmentReader
    {
        private StreamReader sr;
        private readonly int bufferSize;

        public PairwiseSequenceAlignmentReader(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// Returns at most bufferSize containers per call and goes on where the last call stopped;
        /// an empty list means the end of the file. Throws InvalidDataException on a malformed
        /// container.
        /// </summary>
        public List<IPairwiseAlignmentContainer> ReadAlignments()
        {
            List<IPairwiseAlignmentContainer> alignments = new List<IPairwiseAlignmentContainer>();
            string l;
            while (alignments.Count < bufferSize && (l = sr.ReadLine()) != null)
            {
                if (l.Trim() == "")
                {
                    continue;
                }
                int partCount = Convert.ToInt32(Value(l, "alignment"), CultureInfo.InvariantCulture);
                List<PairwiseNucleotideSequenceAlignment> parts = new List<PairwiseNucleotideSequenceAlignment>();
                for (int i = 0; i < partCount; i++)
                {
                    parts.Add(ReadPart());
                }
                if (partCount == 1)
                {
                    alignments.Add(parts[0]);
                }
                else if (partCount > 1)
                {
                    alignments.Add(new CompositePairwiseNucleotideSequenceAlignment(parts));
                }
                else
                {
                    throw new InvalidDataException("An alignment must have at least one part");
                }
            }
            return alignments;
        }

        /// <summary>
        /// Reads the nine lines of one part; the rows are read as they stand, empty ones included.
        /// </summary>
        private PairwiseNucleotideSequenceAlignment ReadPart()
        {
            string databaseParent = Value(NextLine(), "database");
            string queryParent = Value(NextLine(), "query");
            string strand = Value(NextLine(), "strand");
            string[] databasePosition = Value(NextLine(), "database_position").Split(' ');
            string[] queryPosition = Value(NextLine(), "query_position").Split(' ');
            string score = Value(NextLine(), "score");
            string databaseRow = NextLine();
            NextLine();
            string queryRow = NextLine();
            if (databasePosition.Length != 3 || queryPosition.Length != 3)
            {
                throw new InvalidDataException("A position line must hold start, end and parent length");
            }

            PairwiseAlignment alignment = new PairwiseAlignment(SequenceFactory.GetDefaultSequence(databaseRow), SequenceFactory.GetDefaultSequence(queryRow));
            PairwiseNucleotideSequenceAlignment pw = new PairwiseNucleotideSequenceAlignment(alignment, databaseParent, queryParent,
                Convert.ToInt32(databasePosition[0], CultureInfo.InvariantCulture), Convert.ToInt32(queryPosition[0], CultureInfo.InvariantCulture),
                Convert.ToInt32(databasePosition[1], CultureInfo.InvariantCulture), Convert.ToInt32(queryPosition[1], CultureInfo.InvariantCulture));
            pw.PlusPlusStrand = strand == "+/+";
            pw.Score = score == "" ? (float?)null : float.Parse(score, CultureInfo.InvariantCulture);
            pw.LengthDatabaseParent = databasePosition[2] == "" ? (int?)null : Convert.ToInt32(databasePosition[2], CultureInfo.InvariantCulture);
            pw.LengthQueryParent = queryPosition[2] == "" ? (int?)null : Convert.ToInt32(queryPosition[2], CultureInfo.InvariantCulture);
            return pw;
        }

        private string NextLine()
        {
            string l = sr.ReadLine();
            if (l == null)
            {
                throw new InvalidDataException("The alignment file ends inside an alignment");
            }
            return l;
        }

        /// <summary>
        /// The rest of the line after the keyword and one space.
        /// </summary>
        private static string Value(string line, string keyword)
        {
            if (!line.StartsWith(keyword + " "))
            {
                throw new InvalidDataException(string.Format("Expected a line starting with '{0} ' but found '{1}'", keyword, line));
            }
            return line.Substring(keyword.Length + 1);
        }
    }
}
