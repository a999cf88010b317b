/*
 * Tests the SNP building blocks in isolation, using hand-built alignments instead of a search. Hit
 * makes each alignment and derives its end coordinates, and Write stores containers with
 * PairwiseSequenceAlignmentWriter. The file tests then read the containers back through the reader
 * or through ModelUtility. Each test gets its own temporary directory, made in the constructor and
 * deleted with its contents in Dispose, because xUnit creates a new instance of the class for
 * every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bio.Alignment.Pairwise;
using Bio.GeneExpression;
using Bio.IO.Alignment;
using Bio.Seq;
using Bio.SNP;
using PanCom;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the SNP identification rests on: the alignment file read back as written, the
    /// coverage and allele limits, chunking by gene, and the quality lookup by tag and strand.
    /// </summary>
    public class SnpRulesTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public SnpRulesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// An end coordinate is the start plus the row's bases without gaps, minus one: ACGT-ACGT
        /// starting at 11 has 8 bases and ends at 18.
        /// </summary>
        private static PairwiseNucleotideSequenceAlignment Hit(string gene, string tag, string databaseRow, string queryRow, int startDatabase, int startQuery)
        {
            return new PairwiseNucleotideSequenceAlignment(new PairwiseAlignment(new Sequence_String(databaseRow), new Sequence_String(queryRow)), gene, tag,
                startDatabase, startQuery, startDatabase + databaseRow.Replace("-", "").Length - 1, startQuery + queryRow.Replace("-", "").Length - 1);
        }

        private string Write(string name, List<IPairwiseAlignmentContainer> containers)
        {
            string path = Path.Combine(dir, name);
            // Disposing the writer before returning flushes the file, so readers opened afterwards
            // see all of it.
            using (StreamWriter sw = new StreamWriter(path))
            {
                new PairwiseSequenceAlignmentWriter(sw).WriteAlignments(containers);
            }
            return path;
        }

        private static string Describe(PairwiseNucleotideSequenceAlignment p)
        {
            // Joining every field into one string lets a single equality check compare two
            // alignments field by field.
            return string.Join("|", p.DatabaseParent, p.QueryParent, p.PlusPlusStrand, p.StartDatabase, p.EndDatabase, p.StartQuery, p.EndQuery,
                p.Score, p.LengthDatabaseParent, p.LengthQueryParent, p.Alignment.DatabaseSequence, p.Alignment.QuerySequence);
        }

        [Fact]
        public void AlignmentFileReadsBackAsWrittenInBufferSizedPortions()
        {
            PairwiseNucleotideSequenceAlignment plus = Hit("gene one", "tag a", "ACGT-ACGT", "ACGTTAC-T", 11, 1);
            plus.Score = 12.25f;
            plus.LengthDatabaseParent = 100;
            plus.LengthQueryParent = 30;
            PairwiseNucleotideSequenceAlignment minus = Hit("gene one", "tag b", "GGCCA", "GGTCA", 40, 3);
            minus.PlusPlusStrand = false;
            // The two exons of gene two cover database positions 5 to 8 and 90 to 93 and are
            // written as a single container.
            CompositePairwiseNucleotideSequenceAlignment exons = new CompositePairwiseNucleotideSequenceAlignment(new List<PairwiseNucleotideSequenceAlignment> {
                Hit("gene two", "tag c", "AAAC", "AAAC", 5, 1), Hit("gene two", "tag c", "GTTT", "GTTT", 90, 5) });
            string path = Write("hits.aln", new List<IPairwiseAlignmentContainer> { plus, minus, exons });

            List<List<IPairwiseAlignmentContainer>> portions = new List<List<IPairwiseAlignmentContainer>>();
            using (StreamReader sr = new StreamReader(path))
            {
                // A buffer of 2 caps each read at two containers. The three containers therefore
                // come back as portions of 2 and 1, followed by an empty portion at the end of the
                // file.
                PairwiseSequenceAlignmentReader reader = new PairwiseSequenceAlignmentReader(sr, 2);
                for (int i = 0; i < 3; i++)
                    portions.Add(reader.ReadAlignments());
            }

            Assert.Equal(new int[] { 2, 1, 0 }, portions.Select(p => p.Count).ToArray());
            List<IPairwiseAlignmentContainer> read = portions.SelectMany(p => p).ToList();
            Assert.All(read, c => Assert.IsAssignableFrom<IPairwiseNucleotideSequenceAlignmentContainer>(c));
            Assert.Equal(Describe(plus), Describe((PairwiseNucleotideSequenceAlignment)read[0]));
            Assert.Equal(Describe(minus), Describe((PairwiseNucleotideSequenceAlignment)read[1]));
            CompositePairwiseNucleotideSequenceAlignment readExons = Assert.IsType<CompositePairwiseNucleotideSequenceAlignment>(read[2]);
            Assert.Equal(exons.Alignments.Select(Describe), readExons.Alignments.Select(Describe));
            // Position 91 lies inside the second exon; position 50 falls in the gap between the
            // exons, so no alignment covers it.
            Assert.Same(readExons.Alignments[1], readExons.GetAlignmentCoveringDatabasePosition(91));
            Assert.Null(readExons.GetAlignmentCoveringDatabasePosition(50));
        }

        /// <summary>
        /// Full-length tags of a 41 bp gene with 'A' at 21; alleles gives each tag's base there.
        /// At least 2 tags per allele, 2 to maxAlleles alleles.
        /// </summary>
        [Theory]
        [InlineData("AAGG", false, 10, 4, 4, 4)]
        [InlineData("AAGG", false, 10, 4, 5, 0)]
        [InlineData("AAAAG", false, 10, 4, 4, 0)]
        [InlineData("AAAAAAAAAGG", false, 20, 4, 4, 0)]
        [InlineData("AAAAAAAAAGG", false, 15, 4, 4, 11)]
        [InlineData("AAGGCC", false, 10, 2, 4, 0)]
        [InlineData("AAGGCC", false, 10, 3, 4, 6)]
        [InlineData("AA--", true, 10, 4, 4, 4)]
        [InlineData("AA--", false, 10, 4, 4, 0)]
        public void SitesNeedCoverageAndAllelesMeetingCountAndPercent(string alleles, bool useIndels, float minPercent, int maxAlleles, int minCoverage, int expectedSNPs)
        {
            // The gene is 41 bases with A at position 21 (index 20). Each tag is the whole gene
            // with its own allele at that index, aligned from position 1 on both sides.
            string gene = "CGTCGTCGTCGTCGTCGTCGACGTCGTCGTCGTCGTCGTCG";
            List<IPairwiseNucleotideSequenceAlignmentContainer> hits = new List<IPairwiseNucleotideSequenceAlignmentContainer>();
            for (int i = 0; i < alleles.Length; i++)
                hits.Add(Hit("gene", "tag" + i, gene, gene.Substring(0, 20) + alleles[i] + gene.Substring(21), 1, 1));

            FullSNPExtractor extractor = new FullSNPExtractor(hits, useIndels, new SNPAlignmentQualityAssessment(5), 2, minPercent, 2, maxAlleles, minCoverage);

            // Every tag covering a qualifying site yields one SNP, so the count is either the tag
            // count or 0. AAGG passes with a minimum coverage of 4 and fails at 5. In AAAAG the
            // lone G is below 2 tags. In AAAAAAAAAGG the two G make 18.2 percent, passing 15 but
            // not 20. AAGGCC has 3 alleles, too many when the maximum is 2. The gap tags in AA--
            // form an allele only when indels are used.
            Assert.Equal(expectedSNPs, extractor.GetSNPs.Count);
            Assert.All(extractor.GetSNPs, s => Assert.Equal("21-0", s.SiteID_Database));
        }

        [Fact]
        public void ChunksHoldWholeGenesFromAllFiles()
        {
            Func<string, IPairwiseAlignmentContainer> hit = gene => Hit(gene, "tag", "ACGT", "ACGT", 1, 1);
            string[] files = {
                Write("a.aln", new List<IPairwiseAlignmentContainer> { hit("g1"), hit("g2"), hit("g1"), hit("g2") }),
                Write("b.aln", new List<IPairwiseAlignmentContainer> { hit("g3"), hit("g1"), hit("g3"), hit("g3"), hit("g3") }) };

            // Hits per gene across both files are g1 3, g2 2 and g3 4. With a limit of 6, g1 and
            // g2 fill the first chunk with 5; adding g3 would raise it to 9, so g3 starts a second
            // chunk.
            List<Dictionary<string, int>> chunks = ModelUtility.GetAlignmentChunks(files, 6);

            Assert.Equal(new string[] { "g1:3 g2:2", "g3:4" }, chunks.Select(c => string.Join(" ", c.Select(p => p.Key + ":" + p.Value))).ToArray());
            // Reading chunk 0's genes back collects their hits from both files, with g1's third
            // hit coming from b.aln; sorting removes the dependence on file order.
            Assert.Equal(new string[] { "g1", "g1", "g1", "g2", "g2" }, ModelUtility.GetNucleotideSequences(files, chunks[0]).Select(c => c.DatabaseParent).OrderBy(g => g).ToArray());
        }

        [Fact]
        public void SequenceQualityIsLookedUpByTagNameAndStrand()
        {
            // t1's values run over two lines and read as 10 20 30 44 50 60, and the record name t2
            // minus holds a space.
            File.WriteAllText(Path.Combine(dir, "a.qual"), ">t1\n10 20 30 44\n50 60\n");
            File.WriteAllText(Path.Combine(dir, "b.qual"), ">other\n1 1 1\n>t2 minus\n1 2 3 4 5 9\n");
            string[] files = { Path.Combine(dir, "a.qual"), Path.Combine(dir, "b.qual") };
            List<SNP> snps = new List<SNP> {
                new SNP("g", "t1", 'A', 'G', 10, 0, 3, 0, true, true, true, 5),
                new SNP("g", "t2 minus", 'A', 'G', 10, 0, 2, 0, false, true, true, 5),
                new SNP("g", "t1", 'A', '-', 12, 0, 4, 1, true, true, true, 5) };

            // For t2 minus, the read length of 6 turns position 2 into 6 - 2 + 1 = 5, whose value
            // is 5. The gap SNP's 47 is (44 + 50) / 2.
            ModelUtility.RetrieveSequenceQuality(snps, files, new SNPSequenceQualityAssessment(3));

            // Plus strand: read position 3; minus strand: position 2 of the reverse complement is
            // read position 5; a query gap averages the bases at 4 and 5.
            Assert.Equal(new int?[] { 30, 32, 5, 6, 47, 47 }, snps.SelectMany(s => new int?[] { s.SequenceQualityAtSite, s.SequenceQualityInNeighborhood }).ToArray());
            // t3 has no record in either quality file, which makes the whole lookup throw
            // InvalidDataException.
            snps.Add(new SNP("g", "t3", 'A', 'G', 10, 0, 2, 0, true, true, true, 5));
            Assert.Throws<InvalidDataException>(() => ModelUtility.RetrieveSequenceQuality(snps, files, new SNPSequenceQualityAssessment(3)));
        }

        [Fact]
        public void SubsetsKeepTheirTotalsAndFormattersWriteTheColumnsOfTheirHeaders()
        {
            PairwiseNucleotideSequenceAlignment t1 = Hit("g", "t1", "ACGT", "ACGT", 1, 1);
            PairwiseNucleotideSequenceAlignment t2 = Hit("g", "t2", "ACGT", "ACGT", 5, 1);
            foreach (PairwiseNucleotideSequenceAlignment t in new[] { t1, t2 })
            {
                t.Count_TotalQueryHits = 1;
                t.LengthQueryParent = 4;
            }
            SibblingTags tags = new SibblingTags(new List<IPairwiseNucleotideSequenceAlignmentContainer> { t1, t2 }, 1000);
            tags.Formater = new ModelUtility.SibblingTagFormater_Subset("\t", 1);

            // With zero lower limits and every flag set, the subset keeps both tags, so its
            // per-mille fraction of 2 and its formatted text match those of the full set.
            SibblingTags subset = tags.GetSubset(0, 0, 0, true, true, true, true, 1, true, true, true, true);

            Assert.Equal(2f, subset.FractionOfTranscriptome_Promile);
            Assert.Equal(tags.ToString(), subset.ToString());

            SNPSite site = new SNPSite(new List<SNP> { new SNP("g", "t1", 'A', 'G', "21-0", "21-0", true, true, true, 5), new SNP("g", "t2", 'A', 'G', "21-0", "21-0", false, true, true, 5) });
            // A row must split into as many tab-separated columns as its header under both
            // settings; with endSeparation on, the site row ends in an extra tab.
            foreach (bool endSeparation in new[] { false, true })
            {
                ModelUtility.SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter siteFormater = new ModelUtility.SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter("\t", endSeparation);
                ModelUtility.SibblingSNPFormater_Subset sibblingFormater = new ModelUtility.SibblingSNPFormater_Subset("\t", endSeparation);
                Assert.Equal(siteFormater.GetHeader().Split('\t').Length, siteFormater.GetFormated(site).Split('\t').Length);
                // The site row for two SNPs is expected to begin with 2.
                Assert.StartsWith("2\t", siteFormater.GetFormated(site));
                Assert.EndsWith("A" + (endSeparation ? "\t" : ""), siteFormater.GetFormated(site));
                Assert.Equal(sibblingFormater.GetHeader().Split('\t').Length, sibblingFormater.GetFormated(new SibblingSNPs(new List<SNPSite> { site })).Split('\t').Length);
            }
        }
    }
}
