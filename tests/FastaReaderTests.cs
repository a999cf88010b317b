/*
 * Tests FASTA reading: records with comment lines and wrapped sequence, a record the validator
 * rejects, quality scores joined from a separate file, and a byte reader meeting a file that ends
 * inside a name. Read writes the text to a temporary file and always closes the reader and deletes
 * the file, even when reading throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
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
            // The header after '>' is taken whole as the name, the ';' line becomes the comment,
            // the two sequence lines are joined, and the blank line is skipped.
            List<NucleotideSequence> seqs = Read(">chr1 first\n;a comment\nACGTAC\nGGTTNA\n\n>chr2\nAAAA\nCC\n");

            Assert.Equal(2, seqs.Count);
            Assert.Equal("chr1 first", seqs[0].Name);
            Assert.Equal("a comment", seqs[0].Comment);
            Assert.Equal(12, seqs[0].Length);
            Assert.Equal("ACGTACGGTTNA", seqs[0].Sequence.ToString());
            // The sequence indexer is zero-based: index 10 is the eleventh base.
            Assert.Equal('N', seqs[0].Sequence[10]);
            Assert.Equal("chr2", seqs[1].Name);
            Assert.Equal("AAAACC", seqs[1].Sequence.ToString());
        }

        [Fact]
        public void RefusesARecordTheValidatorRejects()
        {
            // The first record is valid, yet the '*' in the second makes the whole read throw.
            Assert.Throws<InvalidSequenceException>(() => Read(">ok\nACGT\n>bad\nAC*GT\n"));
        }

        [Fact]
        public void QualityScoresAttachWithTheDefaultBuffer()
        {
            string fasta = Path.GetTempFileName(), qual = Path.GetTempFileName();
            File.WriteAllText(fasta, ">r1\nACGT\n>r2\nGGCC\n");
            // The quality records come in the other order; the scores are still matched to the
            // sequences by name and returned in FASTA order.
            File.WriteAllText(qual, ">r2\n5 5 5 5\n>r1\n10 20 30 40\n");
            NucleotideSequenceReaderDecorator_ObtainQualityScores<NucleotideSequence> reader = new NucleotideSequenceReaderDecorator_ObtainQualityScores<NucleotideSequence>(
                new FastaReader_Sequence<NucleotideSequence>(fasta, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false), new string[] { qual });
            try
            {
                Assert.Equal(new string[] { "r1", "r2" }, reader.GetSequences().ConvertAll(s => s.QualitySequence.Name));
            }
            finally
            {
                reader.Close();
                File.Delete(fasta);
                File.Delete(qual);
            }
        }

        [Fact]
        public void ByteReaderStopsAtAFileEndingInsideAName()
        {
            string path = Path.GetTempFileName();
            // Three bytes, with no '>' and no line break.
            File.WriteAllBytes(path, new byte[] { (byte)'c', (byte)'h', (byte)'r' });
            ByteReader_Sequence<NucleotideSequence> reader = new ByteReader_Sequence<NucleotideSequence>(path, new DNASequenceValidator_ATCGNYRWSKMBDHV(), true);

            // Wait returns false if reading has not finished within five seconds and throws if it
            // failed, so the test demands a prompt return without an exception.
            Assert.True(Task.Run(() => reader.GetSequences()).Wait(5000));
            reader.Close();
            File.Delete(path);
        }
    }
}
