/*
 * Tests the FASTA chopper and the digest action on temporary files built from reproducible
 * pseudo-random sequences. The first test reads chunks from the reader in batches and checks each
 * chunk's name and bases. The second goes through GalteVioControl with a test view and checks the
 * chunk file written next to each input and the status shown. Both tests use 1000-base chunks that
 * overlap by 50 bases.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Bio.IO.Seq;
using Bio.Seq;
using GalteVio;
using Xunit;

namespace Tests
{
    public class GalteVioDigestTests
    {
        /// <summary>
        /// A reproducible sequence in which every 20-mer is distinct enough to place a chunk.
        /// </summary>
        private static string MakeSequence(int length, int seed)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                // Each step updates seed with a multiply and an add in int arithmetic, which wraps
                // on overflow in the default unchecked context. Bits 16 and 17 of the result pick
                // one of the four bases, and the & 3 keeps the index in 0 to 3 even when seed is
                // negative.
                seed = seed * 1103515245 + 12345;
                sb.Append("ACGT"[(seed >> 16) & 3]);
            }
            return sb.ToString();
        }

        private static string ToFasta(string name, string sequence)
        {
            StringBuilder sb = new StringBuilder(">" + name + "\n");
            // Splits the sequence into lines of 60 bases, with the last line shorter; an empty
            // sequence gives just the header line.
            for (int i = 0; i < sequence.Length; i += 60)
            {
                sb.Append(sequence.Substring(i, System.Math.Min(60, sequence.Length - i)) + "\n");
            }
            return sb.ToString();
        }

        [Fact]
        public void ChunksOverlapByTheOverheadAndEndWithTheRecord()
        {
            string a = MakeSequence(2500, 1);
            string b = MakeSequence(1950, 2);
            string path = Path.GetTempFileName();
            File.WriteAllText(path, ToFasta("a", a) + ToFasta("b", b) + ToFasta("c", "ACGTACGT"));
            FastaReaderSequenceChopper<NucleotideSequence> reader = new FastaReaderSequenceChopper<NucleotideSequence>(path, new DNASequenceValidator_ATCGNYRWSKMBDHV(), false, 1000, 50);
            List<string> chunks = new List<string>();
            List<NucleotideSequence> batch;
            // GetSequences hands back one batch per call and an empty list at the end, which ends
            // the loop.
            while ((batch = reader.GetSequences()).Count > 0)
            {
                foreach (NucleotideSequence s in batch)
                {
                    chunks.Add(s.Name + ":" + s.Sequence.ToString());
                }
            }
            reader.Close();
            File.Delete(path);

            // Each chunk is named after its record with a 1-based suffix, and the next chunk
            // starts 50 bases before the previous one ends. For a (2500 bases) the chunks start at
            // 0, 950 and 1900, and the last one holds the remaining 600.
            Assert.Equal(new List<string>
            {
                "a_1:" + a.Substring(0, 1000),
                "a_2:" + a.Substring(950, 1000),
                "a_3:" + a.Substring(1900),
                // 1950 bases fill two chunks exactly; the last 50 are in b_2, no third chunk
                "b_1:" + b.Substring(0, 1000),
                "b_2:" + b.Substring(950),
                "c_1:ACGTACGT",
            }, chunks);
        }

        [Fact]
        public void DigestWritesEachFilesChunksBesideIt()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string a = MakeSequence(2500, 3);
            File.WriteAllText(Path.Combine(dir, "genome.fa"), ToFasta("chr1", a));
            File.WriteAllText(Path.Combine(dir, "other.fasta"), ToFasta("x", "ACGT"));
            TestGalteVioView view = new TestGalteVioView();
            GalteVioControl control = new GalteVioControl(view);

            control.Button_DigestSequencesClick(new string[] { Path.Combine(dir, "genome.fa"), Path.Combine(dir, "other.fasta") },
                new DigestionSettings { digestToSize = 1000, overhead = 50 });

            string[] lines = File.ReadAllLines(Path.Combine(dir, "genome_chunks.fa"));
            Assert.Equal(new string[] { ">chr1_1", ">chr1_2", ">chr1_3" }, System.Array.FindAll(lines, l => l.StartsWith(">")));
            // The 50 bases from 950 are the overlap that chr1_1 and chr1_2 share; the written
            // layout is expected to put exactly these bases on the line at index 24.
            Assert.Equal(a.Substring(950, 50), lines[24]);
            // The output name inserts _chunks before the extension and keeps the extension,
            // whether .fa or .fasta.
            Assert.Equal(">x_1", File.ReadAllLines(Path.Combine(dir, "other_chunks.fasta"))[0]);
            Assert.Contains(Path.Combine(dir, "genome_chunks.fa"), view.FileStatus);
            Assert.Contains(Path.Combine(dir, "other_chunks.fasta"), view.FileStatus);
            Directory.Delete(dir, true);
        }
    }
}
