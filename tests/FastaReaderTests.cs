using System.Collections.Generic;
using System.IO;
using Bio.IO.Seq;
using Bio.Seq;
using Xunit;

namespace Tests
{
    public class FastaReaderTests
    {
        private static List<NucleotideSequence> Read(string fasta)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, fasta);
            FastaReader_Sequence<NucleotideSequence> reader = new FastaReader_Sequence<NucleotideSequence>(path, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false);
            try
            {
                return new List<NucleotideSequence>(reader.GetSequences());
            }
            finally
            {
                reader.Close();
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadsRecordsWithCommentsAndWrappedLines()
        {
            List<NucleotideSequence> seqs = Read(">chr1 first\n;a comment\nACGTAC\nGGTTNA\n\n>chr2\nAAAA\nCC\n");

            Assert.Equal(2, seqs.Count);
            Assert.Equal("chr1 first", seqs[0].Name);
            Assert.Equal("a comment", seqs[0].Comment);
            Assert.Equal(12, seqs[0].Length);
            Assert.Equal("ACGTACGGTTNA", seqs[0].Sequence.ToString());
            Assert.Equal('N', seqs[0].Sequence[10]);
            Assert.Equal("chr2", seqs[1].Name);
            Assert.Equal("AAAACC", seqs[1].Sequence.ToString());
        }

        [Fact]
        public void RefusesARecordTheValidatorRejects()
        {
            Assert.Throws<InvalidSequenceException>(() => Read(">ok\nACGT\n>bad\nAC*GT\n"));
        }
    }
}
