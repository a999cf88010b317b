/*
 * Runs the whole de novo SNP pipeline on tags planted into two random genes. Align builds the
 * genes, tags and quality file and runs Model_BlastN to write the alignment file. IdentifySNPs
 * then runs the SNP model on that file with fixed limits, and ReadSNPs parses the SNP file the
 * model wrote. AddTag fills the tags and qualities builders, which Align writes out after its last
 * tag. Errors and the last report reach the tests through the model's events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Bio.IO.SNP;
using PanCom;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Model_SNPIdentification_deNovo.IdentifySNPs on the alignment file that Model_BlastN writes
    /// for tags made here.
    /// </summary>
    public class SnpTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// The builders are per test instance, so each test starts with them empty; AddTag appends
        /// to both in the same order.
        /// </summary>
        private readonly StringBuilder tags = new StringBuilder();
        private readonly StringBuilder qualities = new StringBuilder();

        public SnpTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static string RandomDna(Random random, int length)
        {
            StringBuilder sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
                sb.Append("ACGT"[random.Next(4)]);
            return sb.ToString();
        }

        /// <summary>
        /// Adds a tag cut from the gene at start (1-based) with the allele at the site, reverse
        /// complemented if minus; its qualities are 10 + i % 30 along the read.
        /// </summary>
        private void AddTag(string name, string gene, int start, int length, int site, char allele, bool minus)
        {
            // start is 1-based, so start - 1 is the first index and site - start is the allele's
            // index in the tag: tag2 starting at 240 puts site 300 at index 60, which is read
            // position 61.
            char[] s = gene.Substring(start - 1, length).ToCharArray();
            s[site - start] = allele;
            string tag = new string(s);
            if (minus)
                tag = new string(tag.Reverse().Select(c => "TGCA"["ACGT".IndexOf(c)]).ToArray());
            tags.Append(">" + name + "\n" + tag + "\n");
            // Quality follows read order, so read position p gets 10 + (p - 1) % 30: position 61
            // gets 10 and position 60 gets 39.
            qualities.Append(">" + name + "\n" + string.Join(" ", Enumerable.Range(0, tag.Length).Select(i => 10 + i % 30)) + "\n");
        }

        private static char Other(char c)
        {
            // Always returns a base that differs from c: G for A, and A for anything else.
            return c == 'A' ? 'G' : 'A';
        }

        /// <summary>
        /// gene1: at 300 three tags with the other base and four with the gene's (one of them with a
        /// deletion at 330), at 560 only three tags; gene2: at 200 two and two tags. Runs the BlastN
        /// search and returns the alignment file.
        /// </summary>
        private string Align()
        {
            // The fixed seed of 11 gives the same genes on every call.
            Random random = new Random(11);
            string gene1 = RandomDna(random, 700);
            string gene2 = RandomDna(random, 500);
            // Index 299 holds the gene's base at 1-based position 300; tags given a keep that
            // base, and tags given b carry the other one.
            char a = gene1[299], b = Other(a);
            AddTag("tag1", gene1, 220, 150, 300, a, false);
            AddTag("tag2", gene1, 240, 140, 300, b, false);
            AddTag("tag3", gene1, 250, 130, 300, a, true);
            AddTag("tag4", gene1, 200, 160, 300, b, true);
            AddTag("tag5", gene1, 230, 150, 300, a, false);
            AddTag("tag6", gene1, 260, 120, 300, b, false);
            // tag7 joins positions 210 to 329 and 331 to 369 of gene1: 159 bases that skip 330 and
            // keep the gene's base at 300. gene1 therefore has four tags with a and three with b.
            tags.Append(">tag7 deletion\n" + gene1.Substring(209, 120) + gene1.Substring(330, 39) + "\n");
            qualities.Append(">tag7 deletion\n" + string.Join(" ", Enumerable.Repeat(30, 159)) + "\n");
            // The site at 560 gets only three tags, below MinCoverageOfSite 4, so no SNP is
            // expected there.
            AddTag("thin1", gene1, 500, 120, 560, Other(gene1[559]), false);
            AddTag("thin2", gene1, 510, 110, 560, Other(gene1[559]), false);
            AddTag("thin3", gene1, 520, 120, 560, gene1[559], false);
            // gene2's site at 200 gets two tags with the gene's base and two with the other base,
            // one of them on the minus strand.
            AddTag("g2 tag1", gene2, 130, 130, 200, gene2[199], false);
            AddTag("g2 tag2", gene2, 150, 120, 200, Other(gene2[199]), true);
            AddTag("g2 tag3", gene2, 140, 130, 200, gene2[199], false);
            AddTag("g2 tag4", gene2, 160, 110, 200, Other(gene2[199]), false);
            File.WriteAllText(Path.Combine(dir, "genes.fasta"), ">gene1\n" + gene1 + "\n>gene2\n" + gene2 + "\n");
            File.WriteAllText(Path.Combine(dir, "tags.fasta"), tags.ToString());
            File.WriteAllText(Path.Combine(dir, "tags.qual"), qualities.ToString());

            Settings_BlastN settings = new Settings_BlastN();
            settings.DatabaseSequences = new string[] { Path.Combine(dir, "genes.fasta") };
            settings.QuerySequences = new string[] { Path.Combine(dir, "tags.fasta") };
            settings.OutputFile = Path.Combine(dir, "hits.aln");
            settings.WordLength = 11;
            settings.DiagonalLength = 3;
            settings.LowComplexityThreshold = 100;
            settings.HitScore = 3;
            settings.MismatchPenalty = 5;
            settings.PenaltyGapExist = 11;
            settings.PenaltyGapExtend = 1.5;
            settings.UnambiguityScoreDifference = 10;
            settings.Use454Extension = false;
            settings.UseIntronIdentification = false;
            new Model_BlastN(settings).StartSearch();
            return settings.OutputFile;
        }

        /// <summary>
        /// Every gene is its own chunk (MaxAlignmentChunks 1), so the SNP file is written in two
        /// calls.
        /// </summary>
        private string IdentifySNPs(string alignments, string qualityFile, List<string> errors, int neighborhoodAlignmentQuality = 5)
        {
            Settings_SNP settings = new Settings_SNP();
            settings.FilesContainingAlignments = new string[] { alignments };
            settings.OutputFile = Path.Combine(dir, "hits.snp");
            settings.MaxAlignmentChunks = 1;
            settings.UseIndels = false;
            settings.Use454Settings = false;
            settings.MinAllelFrequency = 2;
            settings.MinAlleleFrequencyPercent = 10;
            settings.MinAlleles = 2;
            settings.MaxAlleles = 4;
            settings.MinCoverageOfSite = 4;
            settings.NeighborhoodAlignmentQuality = neighborhoodAlignmentQuality;
            settings.NeighborhoodSequenceQuality = 5;
            settings.UseQualityFiles = qualityFile != null;
            settings.FilesContainingTheSequenceQuality = new string[] { qualityFile };
            string report = null;
            Model_SNPIdentification_deNovo model = new Model_SNPIdentification_deNovo(settings);
            // Each error message is collected, while report keeps only the last Report message.
            model.Error += sb => errors.Add(sb.ToString());
            model.Report += sb => report = sb.ToString();
            model.IdentifySNPs();
            return report;
        }

        private List<Bio.SNP.SNP> ReadSNPs()
        {
            using (StreamReader sr = new StreamReader(Path.Combine(dir, "hits.snp")))
            {
                return new SNPReader(sr).ReadSNPs();
            }
        }

        [Fact]
        public void IdentifiesThePlantedSitesWithAllelesPositionsAndQuality()
        {
            List<string> errors = new List<string>();

            string report = IdentifySNPs(Align(), Path.Combine(dir, "tags.qual"), errors);

            Assert.Empty(errors);
            List<Bio.SNP.SNP> snps = ReadSNPs();
            Assert.Equal(new string[] { "gene1 300-0", "gene2 200-0" }, snps.Select(s => s.DatabaseParent + " " + s.SiteID_Database).Distinct().OrderBy(s => s).ToArray());
            Assert.All(snps, s => Assert.True(s.IsFullSNP && s.Valid));
            // gene1's SNPs split by query base into 4 (tags 1, 3, 5 and 7) and 3 (tags 2, 4 and
            // 6).
            Assert.Equal(new int[] { 4, 3 }, snps.Where(s => s.DatabaseParent == "gene1").GroupBy(s => s.QueryChar).Select(g => g.Count()).OrderByDescending(n => n).ToArray());
            Assert.Equal(4, snps.Count(s => s.DatabaseParent == "gene1" && s.QueryChar == s.DatabaseChar));
            // Seven SNPs at gene1's site plus four at gene2's make 11.
            Assert.Equal(11, snps.Count);
            // tag2 (plus) holds the site at read position 61, tag4 (minus, 160 bp) at 101 of its
            // reverse complement, which is read position 60.
            Bio.SNP.SNP tag2 = snps.Single(s => s.QueryParent == "tag2");
            Bio.SNP.SNP tag4 = snps.Single(s => s.QueryParent == "tag4");
            Assert.Equal(new object[] { "61-0", true, 10, 25 }, new object[] { tag2.SiteID_Query, tag2.PlusPlusStrand, tag2.SequenceQualityAtSite, tag2.SequenceQualityInNeighborhood });
            Assert.Equal(new object[] { "101-0", false, 39, 24 }, new object[] { tag4.SiteID_Query, tag4.PlusPlusStrand, tag4.SequenceQualityAtSite, tag4.SequenceQualityInNeighborhood });
            // The 14 alignments are seven tags around 300, three around 560 and four on gene2.
            Assert.Contains("Alignments investigated 14;", report);
            Assert.Contains("SNPs identified 11; SNPs occupy 2 SNP sites", report);
        }

        [Fact]
        public void AQualityFileLackingATagReachesTheErrorEvent()
        {
            string alignments = Align();
            string[] records = File.ReadAllText(Path.Combine(dir, "tags.qual")).Split(new[] { '>' }, StringSplitOptions.RemoveEmptyEntries);
            // Records split on '>' start with their name, so the prefix tag2 followed by a line
            // break drops tag2 alone and keeps g2 tag2.
            File.WriteAllText(Path.Combine(dir, "some.qual"), string.Concat(records.Where(r => !r.StartsWith("tag2\n")).Select(r => ">" + r)));
            List<string> errors = new List<string>();

            IdentifySNPs(alignments, Path.Combine(dir, "some.qual"), errors);

            // The missing record is reported once through the Error event. The SNP file is still
            // written with all 11 SNPs, and tag2's quality is left null.
            Assert.StartsWith("Could not find quality files for all SNPs", Assert.Single(errors));
            List<Bio.SNP.SNP> snps = ReadSNPs();
            Assert.Equal(11, snps.Count);
            Assert.Null(snps.Single(s => s.QueryParent == "tag2").SequenceQualityAtSite);
        }

        [Fact]
        public void AlignmentQualityIsCountedOverItsOwnNeighbourhood()
        {
            // tag7's deletion at 330 lies 30 bases from the site at 300.
            IdentifySNPs(Align(), null, new List<string>(), 70);

            // With the neighbourhood widened to 70, the deletion falls inside it, and tag7 counts
            // exactly one alignment quality token.
            Assert.Equal(1, ReadSNPs().Single(s => s.QueryParent == "tag7 deletion").AlignmentQualityTokens);
        }
    }
}
