/*
 * Checks the statistics side on five sample repeats from two sequences. SampleSSRs builds them,
 * WriteSampleFile saves them with the writer picked by extension, and Model_SSRStatistic loads the
 * file and either prints the analysis text or exports a subset. The tests cover couple finding,
 * association keys, rows kept by minimum count and subtype, export and reload in every format and
 * as couples, refused extensions, Sputnik-style readers in batches of one, cluster sequences and
 * the comparers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bio.Repetitive.Microsat;
using Bio.Repetitive.Microsat.Statistics;
using Bio.Seq;
using GalteVio;
using Xunit;

namespace Tests
{
    public class SsrStatisticTests
    {
        /// <summary>
        /// End is derived as start plus length minus one, so positions are inclusive: a repeat
        /// starting at 26 with 16 bases ends at 41.
        /// </summary>
        private static SSR NewSSR(string parent, string motif, string sequence, int start, int score, int mismatches, SSRSearchMode mode)
        {
            return new SSR(parent, motif, SequenceFactory.GetSmallSequence(sequence), start, start + sequence.Length - 1, score, mismatches, mode);
        }

        /// <summary>
        /// chr1: AC 1-20, CA 26-41 (a homocouple within 10), AAT 100-117; chr2: A 5-20, GT 25-44 (a heterocouple).
        /// Scores are length minus 6 per mismatch, as the Sputnik-like formats assume.
        /// </summary>
        private static List<SSR> SampleSSRs()
        {
            // The export test pairs reloaded repeats with this list by index, so this order (chr1
            // before chr2, then by start) must match what the files give back. Each entry uses a
            // different search mode, so the mode round trip is checked for all five.
            return new List<SSR>
            {
                NewSSR("chr1", "AC", "ACACACACACACACACACAC", 1, 20, 0, SSRSearchMode.PerfectLength),
                NewSSR("chr1", "CA", "CACACACACACACACA", 26, 16, 0, SSRSearchMode.PerfectRepeats),
                NewSSR("chr1", "AAT", "AATAATAAGAATAACAAT", 100, 6, 2, SSRSearchMode.MisMatchFixedPenalty),
                NewSSR("chr2", "A", "AAAAAAAAAAAAAAAA", 5, 16, 0, SSRSearchMode.PerfectMISA),
                NewSSR("chr2", "GT", "GTGTGTGTGAGTGTGTGTGT", 25, 14, 1, SSRSearchMode.MisMatchVariablePenalty),
            };
        }

        private static string WriteSampleFile(string extension)
        {
            // A fresh name for each call; the extension decides both the file mode and the writer.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            using (StreamWriter sw = new StreamWriter(file))
            {
                Bio.IO.Repetitive.Microsat.ISSRWriter writer = SSRUtility.SSRWriterFactory(SSRUtility.GetSSRFileModeFromExtension(extension), sw);
                writer.WriteSSRs(SampleSSRs());
                // Written after the repeats. The 1000 here is what the export test expects back as
                // nucleotideCount from the formats that keep it.
                writer.WriteInfo(new OverallInfo(2, 1000));
            }

            return file;
        }

        /// <summary>
        /// Everything ticked, as the form's defaults plus the motif boxes; minimum count 2.
        /// </summary>
        private static SSRStatisticParameters Parameters()
        {
            SSRStatisticParameters p = new SSRStatisticParameters();
            // With 2, the single AAT and the single A drop out of the motif tables, while AC
            // groups of 3 and 2 remain.
            p.minimumFrequencyInCount = 2;
            // Distance is the second start minus the first end, as the couple test shows with 11 -
            // 10 = 1. In the sample, AC 1-20 and CA 26-41 are 6 apart and A 5-20 and GT 25-44 are
            // 5 apart.
            p.maxDistanceForAssociation = 10;
            p.displayMotifStatistics = true;
            p.displayMotifLengthStatistics = true;
            p.displayMotifAssociationStatistics = true;
            p.motifStat_FS = true;
            p.motifStat_PS = true;
            p.motifAssoc_FS = true;
            p.motifAssoc_CS = true;
            p.motifAssoc_PSB = true;
            p.motifAssoc_PSS = true;
            p.couplesSubtype = SSRStatisticParameters.CoupleSubtype.All;
            p.statisticDetailLevel = SSRStatistics_DetailLevel.Basic;
            return p;
        }

        [Fact]
        public void CouplesAreNeighboursOfOneSequenceAtDistanceOneToTheMaximum()
        {
            SSR a = NewSSR("chr1", "AC", "ACACACACAC", 1, 10, 0, SSRSearchMode.PerfectLength);
            SSR b = NewSSR("chr1", "AG", "AGAGAGAGAGAGAG", 11, 14, 0, SSRSearchMode.PerfectLength);
            SSR c = NewSSR("chr1", "AT", "ATATATATAT", 35, 10, 0, SSRSearchMode.PerfectLength);
            SSR overlapping = NewSSR("chr1", "T", "TTTTTTTTTTTTTTTT", 40, 16, 0, SSRSearchMode.PerfectLength);
            SSR otherSequence = NewSSR("chr2", "G", "GGGGGGGGGGG", 60, 11, 0, SSRSearchMode.PerfectLength);
            List<SSR> ssrs = new List<SSR> { otherSequence, c, overlapping, b, a };

            // The input is out of order, yet the couples come back by parent and start. a (1-10)
            // and b (11-24) are 1 apart; b and c (35-44) are 35 - 24 = 11 apart, so that couple
            // needs a maximum of 11. The overlapping repeat at 40-55 and the lone chr2 repeat form
            // no couple.
            List<SSRCouple> within10 = SSRClusterUtility.GetSSRCouples(ssrs, 10);
            List<SSRCouple> within11 = SSRClusterUtility.GetSSRCouples(ssrs, 11);

            Assert.Single(within10);
            Assert.Same(a, within10[0].First);
            Assert.Same(b, within10[0].Second);
            Assert.Equal(1, within10[0].Distance);
            Assert.Equal(2, within11.Count);
            Assert.Same(b, within11[1].First);
            Assert.Same(c, within11[1].Second);
        }

        /// <summary>
        /// In each row the fully standardized key is in alphabetical order, so AG then CA gives
        /// AC-AG, while the partially standardized key keeps the couple's order, AG-AC.
        /// </summary>
        [Theory]
        [InlineData("CT", "TG", "AC-AG", "AC-AG", "AC-AG", "CT-GT")]
        [InlineData("GT", "AG", "AC-AG", "AC-CT", "CT-AC", "GT-AG")]
        [InlineData("AG", "CA", "AC-AG", "AC-AG", "AG-AC", "AG-AC")]
        public void MotifAssociationKeysAndTheirSlots(string firstMotif, string secondMotif, string fully, string conformation, string bothStrands, string partially)
        {
            // Five copies of a two-base motif give 10 bases at 1-10, and six copies give 12 bases
            // at 15-26, for 22 in all.
            SSR first = NewSSR("chr1", firstMotif, string.Concat(firstMotif, firstMotif, firstMotif, firstMotif, firstMotif), 1, 10, 0, SSRSearchMode.PerfectLength);
            SSR second = NewSSR("chr1", secondMotif, string.Concat(secondMotif, secondMotif, secondMotif, secondMotif, secondMotif, secondMotif), 15, 12, 0, SSRSearchMode.PerfectLength);
            SSRCouple couple = new SSRCouple(first, second);

            Assert.Equal(fully, couple.Motif_FullyStandardized);
            Assert.Equal(conformation, couple.Motif_ConformationStandardized);
            Assert.Equal(bothStrands, couple.Motif_PartiallyStandardizedBothStrands);
            Assert.Equal(partially, couple.Motif_PartiallyStandardized);

            // Each half of every key must lead back to one of the two SSRs.
            foreach (MotifAssociationType type in Enum.GetValues(typeof(MotifAssociationType)))
            {
                couple.ActiveStandardizationDegree = type;
                // For every association type the two lengths sum to 10 + 12 = 22, whichever SSR
                // each half of the key names.
                Assert.Equal(22d, couple.LengtForStandardized_First + couple.LengtForStandardized_Second);
            }
        }

        [Fact]
        public void StatisticsKeepGroupsOfTheMinimumCountAndCouplesOfTheChosenSubtype()
        {
            string file = WriteSampleFile(".sciRo");
            Model_SSRStatistic model = new Model_SSRStatistic(new string[] { file });
            // Deleting the file right away is fine: the model has already read the repeats, and
            // the analysis below works without the file.
            File.Delete(file);

            string analysis = model.GetAnalysis(Parameters(), true).ToString();

            Assert.Contains("Motif statistics - Fully standardized", analysis);
            // AC 3 is the fully standardized row, since AC, CA and GT all reduce to AC. AC 2 is
            // the partially standardized row, where GT stays separate. AAT, seen once, is dropped
            // from the motif table, yet the length table still counts one trinucleotide.
            Assert.Contains("AC     \t    3\t", analysis);
            Assert.Contains("AC     \t    2\t", analysis);
            Assert.DoesNotContain("AAT    \t", analysis);
            Assert.Contains("dinucleotide\t     3\t", analysis);
            Assert.Contains("trinucleotide\t     1\t", analysis);
            Assert.Contains("Motif association statistics - PartiallyStandardized", analysis);
            // The only couples are AC with CA on chr1 and A with GT on chr2, one of each. That is
            // below the minimum of 2, so no association row such as AC-AC is printed.
            Assert.DoesNotContain("AC-AC", analysis);

            SSRStatisticParameters single = Parameters();
            single.minimumFrequencyInCount = 1;
            single.couplesSubtype = SSRStatisticParameters.CoupleSubtype.Heterocouples;
            // With a minimum of 1 and heterocouples only, the A-GT couple appears and the AC-CA
            // homocouple, keyed AC-AC, stays out.
            analysis = model.GetAnalysis(single, true).ToString();
            Assert.Contains("A-GT         \t    1\t", analysis);
            Assert.DoesNotContain("AC-AC", analysis);
        }

        [Theory]
        [InlineData(".sciRo")]
        [InlineData(".td")]
        [InlineData(".sput")]
        [InlineData(".m1sput")]
        [InlineData(".m2sput")]
        public void ExportWritesTheSubsetThatLoadsBack(string extension)
        {
            string source = WriteSampleFile(".sciRo");
            string exported = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            Model_SSRStatistic model = new Model_SSRStatistic(new string[] { source });

            model.Export(exported, Parameters());
            Model_SSRStatistic reloaded = new Model_SSRStatistic(new string[] { exported });
            List<SSR> before = SampleSSRs();
            List<IPositionable> after = reloaded.GetSubsetPositionables();
            File.Delete(source);
            File.Delete(exported);

            Assert.Equal(5, after.Count);
            // All five repeats come back in the order written, even AAT and A, which fall below
            // the minimum count in the tables. Under .sput, AAT reads back with 18 - 3 - 12 = 3
            // instead of 6.
            for (int i = 0; i < after.Count; i++)
            {
                SSR original = before[i];
                SSR read = (SSR)after[i];
                Assert.Equal(original.ParentName, read.ParentName);
                Assert.Equal(original.Start, read.Start);
                Assert.Equal(original.End, read.End);
                Assert.Equal(original.Sequence.ToString(), read.Sequence.ToString());
                Assert.Equal(original.Motif_FullyStandardized, read.Motif_FullyStandardized);
                Assert.Equal(original.Mismatches, read.Mismatches);
                // Sputnik writes its own score: length minus motif length minus 6 per mismatch.
                Assert.Equal(extension == ".sput" ? original.Length - original.MotifLength - 6 * original.Mismatches : original.Score, read.Score);
                // Only the GalteVio and tab-delimited formats keep the search mode and the
                // nucleotide count; the Sputnik-style files reload with a count of 0.
                if (extension == ".sciRo" || extension == ".td")
                {
                    Assert.Equal(original.SearchMode, read.SearchMode);
                }
            }
            Assert.Equal(extension == ".sciRo" || extension == ".td" ? 1000 : 0, reloaded.SequenceSummaryInfo.nucleotideCount);
        }

        [Fact]
        public void LoadedCouplesAreTheOnesShownAndPickedBySubtype()
        {
            string source = WriteSampleFile(".td");
            string exported = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ssrCou");
            Model_SSRStatistic model = new Model_SSRStatistic(new string[] { source });
            // The .ssrCou extension exports couples; the sample has two of them, AC-CA and A-GT.
            model.Export(exported, Parameters());

            Model_SSRStatistic couples = new Model_SSRStatistic(new string[] { exported });
            SSRStatisticParameters homo = Parameters();
            homo.minimumFrequencyInCount = 1;
            homo.couplesSubtype = SSRStatisticParameters.CoupleSubtype.Homocouples;
            string analysis = couples.GetAnalysis(homo, true).ToString();
            File.Delete(source);
            File.Delete(exported);

            // A couples file yields only association tables. "Motif statistics" is not a substring
            // of "Motif association statistics", so the last check fails only if a motif table is
            // printed.
            Assert.Equal(2, couples.SSRCoupleCount);
            Assert.Contains("Motif association statistics - FullyStandardized", analysis);
            // With homocouples only, AC-CA keyed AC-AC is shown and the heterocouple A-GT is not.
            Assert.Contains("AC-AC        \t    1\t", analysis);
            Assert.DoesNotContain("A-GT", analysis);
            Assert.DoesNotContain("Motif statistics", analysis);
        }

        [Fact]
        public void AnUnknownExtensionIsRefusedOnLoadAndOnExport()
        {
            string unknown = Path.GetTempFileName();
            string source = WriteSampleFile(".sciRo");
            Model_SSRStatistic model = new Model_SSRStatistic(new string[] { source });
            string exported = Path.ChangeExtension(source, ".txt");

            // GetTempFileName gives a .tmp file, which no reader accepts, so loading throws.
            // Exporting to .txt also throws and leaves no file behind.
            Assert.Throws<ArgumentException>(() => new Model_SSRStatistic(new string[] { unknown }));
            Assert.Throws<ArgumentException>(() => model.Export(exported, Parameters()));
            Assert.False(File.Exists(exported));
            File.Delete(unknown);
            File.Delete(source);
        }

        /// <summary>
        /// Feeds the text through an in-memory stream and calls ReadSSRs until it returns an empty
        /// batch, collecting "parent start-end sequence" for each repeat.
        /// </summary>
        private static List<string> ReadInBatchesOfOne(Func<StreamReader, Bio.IO.Repetitive.Microsat.ISSRReader> newReader, string file)
        {
            Bio.IO.Repetitive.Microsat.ISSRReader reader = newReader(new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(file))));
            List<string> read = new List<string>();
            List<SSR> batch;
            while ((batch = reader.ReadSSRs()).Count > 0)
                read.AddRange(batch.ConvertAll(ssr => ssr.ParentName + " " + ssr.Start + "-" + ssr.End + " " + ssr.Sequence));
            return read;
        }

        [Fact]
        public void SputnikReadersCarryAPendingRepeatIntoTheNextBatch()
        {
            // Two repeats under one header, the second wrapped over two lines.
            string sputnik = ">s1\ndinucleotide 11 : 20 -- length 10 score 8\nACACACACAC\ntrinucleotide 31 : 42 -- length 12 score 9\nAGCAGC\nAGCAGC\n>s2\ndinucleotide 5 : 14 -- length 10 score 8\nGTGTGTGTGT\n";
            string modified1 = ">s1\ndinucleotide 11 : 20 -- length 10 score 8 unit AC\nACACACACAC\ntrinucleotide 31 : 42 -- length 12 score 9 unit AGC\nAGCAGC\nAGCAGC\n>s2\ndinucleotide 5 : 14 -- length 10 score 8 unit GT\nGTGTGTGTGT\n";
            string modified2 = "s1\tdinucleotide\t11\t20\t10\t8\tAC\tACACACACAC\ns1\ttrinucleotide\t31\t42\t12\t9\tAGC\tAGCAGC\nAGCAGC\ns2\tdinucleotide\t5\t14\t10\t8\tGT\tGTGTGTGTGT\n";
            // Each format is read by two reader classes of the same name in different namespaces,
            // built with 1 as their second argument, and both must give these three entries. The
            // second repeat is split over two lines, so the reader must join AGCAGC and AGCAGC
            // into the 12 bases of 31-42.
            string[] expected = { "s1 11-20 ACACACACAC", "s1 31-42 AGCAGCAGCAGC", "s2 5-14 GTGTGTGTGT" };

            Assert.Equal(expected, ReadInBatchesOfOne(sr => new Bio.IO.Repetitive.Microsat.SSRReaderSputnik(sr, 1), sputnik));
            Assert.Equal(expected, ReadInBatchesOfOne(sr => new Bio.IO.Microsat.SSRReaderSputnik(sr, 1), sputnik));
            Assert.Equal(expected, ReadInBatchesOfOne(sr => new Bio.IO.Repetitive.Microsat.SSRReaderModifiedSputnik1(sr, 1), modified1));
            Assert.Equal(expected, ReadInBatchesOfOne(sr => new Bio.IO.Microsat.SSRReaderModifiedSputnik1(sr, 1), modified1));
            Assert.Equal(expected, ReadInBatchesOfOne(sr => new Bio.IO.Repetitive.Microsat.SSRReaderModifiedSputnik2(sr, 1), modified2));
            Assert.Equal(expected, ReadInBatchesOfOne(sr => new Bio.IO.Microsat.SSRReaderModifiedSputnik2(sr, 1), modified2));
        }

        [Fact]
        public void ClusterAppendsTheSpacerAndTheNextRepeatToItsOwnSequence()
        {
            SSR ac = NewSSR("chr1", "AC", "ACACACAC", 1, 8, 0, SSRSearchMode.PerfectRepeats);
            SSR gt = NewSSR("chr1", "GT", "GTGTGT", 12, 6, 0, SSRSearchMode.PerfectRepeats);
            SSR aat = NewSSR("chr1", "AAT", "AATAATAAT", 20, 9, 0, SSRSearchMode.PerfectRepeats);
            SSRCouple first = new SSRCouple(ac, gt);

            SSRCluster cluster = new SSRCluster(first);
            cluster.AddCouple(new SSRCouple(gt, aat));

            // ac ends at 8 and gt starts at 12, so three N fill 9-11. gt ends at 17 and aat starts
            // at 20, so two N fill 18-19. The 28 characters match the span 1-28.
            Assert.Equal("ACACACACNNNGTGTGTNNAATAATAAT", cluster.Sequence.ToString());
            Assert.Equal(cluster.End - cluster.Start + 1, cluster.Sequence.Length);
            // Adding a couple extends the cluster's own sequence and leaves the first couple's
            // sequence unchanged.
            Assert.Equal("ACACACACNNNGTGTGT", first.Sequence.ToString());
        }

        [Fact]
        public void PositionableComparersGiveZeroForEqualStarts()
        {
            SSR ssr = NewSSR("chr1", "AC", "ACACACAC", 1, 8, 0, SSRSearchMode.PerfectRepeats);
            SSR sameStart = NewSSR("chr1", "AC", "ACACAC", 1, 6, 0, SSRSearchMode.PerfectRepeats);

            foreach (Sort_IPositionable<SSR>.PositionableSortMode mode in new[] { Sort_IPositionable<SSR>.PositionableSortMode.ParentName_StartPosition_Ascending, Sort_IPositionable<SSR>.PositionableSortMode.ParentName_StartPosition_Descending })
            {
                IComparer<SSR> comparer = new Sort_IPositionable<SSR>(mode);
                // Both sort directions return 0 for the same object, and also for two SSRs on one
                // parent with the same start even though their ends differ (8 and 6).
                Assert.Equal(0, comparer.Compare(ssr, ssr));
                Assert.Equal(0, comparer.Compare(ssr, sameStart));
            }
        }
    }
}
