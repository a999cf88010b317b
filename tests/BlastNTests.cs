/*
 * End-to-end tests that run Model_BlastN.StartSearch on genes and tags built here. A seeded Random
 * makes the same sequences on every run, so the expected database and query positions can be fixed
 * in the asserts. Search writes the FASTA files into a fresh temporary folder, fills in the paths
 * and the scoring shared by all tests, runs the model and returns the text of the output,
 * ambiguous and report files before deleting the folder. NewSettings picks among the plain, 454,
 * intron and combined searches. Hits reduces an alignment file to the lines that name each
 * container and its parts, so whole hit lists can be compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PanCom;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Model_BlastN.StartSearch in its four variants, on genes and tags made here.
    /// </summary>
    public class BlastNTests
    {
        /// <summary>
        /// Draws each base uniformly from ACGT; with a seeded Random the result is the same on
        /// every run.
        /// </summary>
        private static string RandomDna(Random random, int length)
        {
            StringBuilder sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
                sb.Append("ACGT"[random.Next(4)]);
            return sb.ToString();
        }

        /// <summary>
        /// Walks from the end, finds each base's index in ACGT and takes the base at that index in
        /// TGCA; only upper-case ACGT works, because any other character makes IndexOf return -1
        /// and the indexer throw.
        /// </summary>
        private static string ReverseComplement(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = s.Length - 1; i >= 0; i--)
                sb.Append("TGCA"["ACGT".IndexOf(s[i])]);
            return sb.ToString();
        }

        /// <summary>
        /// Takes names and sequences as alternating pairs, so the argument count must be even.
        /// </summary>
        private static string Fasta(params string[] nameAndSequence)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < nameAndSequence.Length; i += 2)
                sb.Append(">" + nameAndSequence[i] + "\n" + nameAndSequence[i + 1] + "\n");
            return sb.ToString();
        }

        /// <summary>
        /// Runs the search in a new folder; returns the output, ambiguous and report files' text.
        /// </summary>
        private static string[] Search(Settings_BlastN settings, string genes, List<string> errors, params string[] tagFiles)
        {
            // A new GUID-named folder for each call keeps repeated runs apart; the finally block
            // removes it even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "genes.fasta"), genes);
                for (int i = 0; i < tagFiles.Length; i++)
                    File.WriteAllText(Path.Combine(dir, "tags" + i + ".fasta"), tagFiles[i]);
                // These values are set here for every test, with the same scoring as the shared
                // matrix of the rule tests (match 3, mismatch 5, gap 11 then 1.5), so NewSettings
                // only decides the variant.
                settings.DatabaseSequences = new string[] { Path.Combine(dir, "genes.fasta") };
                settings.QuerySequences = Enumerable.Range(0, tagFiles.Length).Select(i => Path.Combine(dir, "tags" + i + ".fasta")).ToArray();
                settings.OutputFile = Path.Combine(dir, "hits.aln");
                settings.WordLength = 11;
                settings.LowComplexityThreshold = 100;
                settings.HitScore = 3;
                settings.MismatchPenalty = 5;
                settings.PenaltyGapExist = 11;
                settings.PenaltyGapExtend = 1.5;
                settings.HomopolymereCrossPenalty = 40;
                settings.UnambiguityScoreDifference = 10;

                Model_BlastN model = new Model_BlastN(settings);
                // Errors are collected for the caller to check; the flag is asserted right after
                // StartSearch returns, so the model must raise WorkFinished before returning.
                model.Error += sb => errors.Add(sb.ToString());
                bool finished = false;
                model.WorkFinished += () => finished = true;
                model.StartSearch();
                Assert.True(finished);
                // The names of the ambiguous and report files are derived from hits.aln; all three
                // files must exist, or ReadAllText throws.
                return new string[] { File.ReadAllText(settings.OutputFile), File.ReadAllText(Path.Combine(dir, "hits_ambiguous.aln")), File.ReadAllText(Path.Combine(dir, "hitsReport.txt")) };
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The lines of an alignment file that say which hit each container and part is.
        /// </summary>
        private static string[] Hits(string alignmentFile)
        {
            // Trimming a trailing carriage return and spaces makes files compare the same
            // whichever line ending they were written with.
            return alignmentFile.Split('\n').Select(l => l.TrimEnd('\r', ' '))
                .Where(l => l.StartsWith("alignment ") || l.StartsWith("query ") || l.StartsWith("strand ") || l.StartsWith("database_position ") || l.StartsWith("query_position ")).ToArray();
        }

        private static Settings_BlastN NewSettings(bool use454, bool useIntron)
        {
            Settings_BlastN settings = new Settings_BlastN();
            settings.Use454Extension = use454;
            settings.UseIntronIdentification = useIntron;
            settings.UseMaximumDistanceBetweenExons = false;
            // Intron searches get a diagonal length of 2 and the others 3; the maximum distance
            // between exons is switched off in all four variants.
            settings.DiagonalLength = useIntron ? 2 : 3;
            if (useIntron)
                settings.IntronPolishingAlgorithm = Settings_BlastN.IntronPolishing.KeepBestOverlap;
            return settings;
        }

        [Fact]
        public void PlainSearchSplitsUniqueAmbiguousAndUnmappedTags()
        {
            Random random = new Random(1);
            string geneA = RandomDna(random, 1500);
            string shared = RandomDna(random, 150);
            string geneB = RandomDna(random, 900) + shared + RandomDna(random, 450);
            string geneC = RandomDna(random, 600) + shared + RandomDna(random, 750);
            // t2 is geneA 701-830 with one base changed: position 61 becomes C if it was A and A
            // otherwise, so it always differs.
            char[] t2 = geneA.Substring(700, 130).ToCharArray();
            t2[60] = t2[60] == 'A' ? 'C' : 'A';
            // The shared segment starts after base 900 of geneB and base 600 of geneC, so t3 (its
            // bases 11-130) hits both genes; t4 is fresh random sequence.
            string tags = Fasta("t1 plus", geneA.Substring(200, 120), "t2 minus", ReverseComplement(new string(t2)),
                "t3 shared", shared.Substring(10, 120), "t4 nowhere", RandomDna(random, 120));
            List<string> errors = new List<string>();

            // The second tag file is expected to cause the single error, while the tags of the
            // first file are still searched.
            string[] files = Search(NewSettings(false, false), Fasta("geneA", geneA, "geneB", geneB, "geneC", geneC), errors, tags, ">bad\nACGTacgt\n");

            // The last number on each position line is the full length of the gene or tag; t2 was
            // reverse complemented, so it is reported as +/- and still spans all 130 bases despite
            // the changed base.
            Assert.Equal(new string[] {
                "alignment 1", "query t1 plus", "strand +/+", "database_position 201 320 1500", "query_position 1 120 120",
                "alignment 1", "query t2 minus", "strand +/-", "database_position 701 830 1500", "query_position 1 130 130" }, Hits(files[0]));
            // Both hits of t3 go to the ambiguous file, with geneB's first.
            Assert.Equal(new string[] {
                "alignment 1", "query t3 shared", "strand +/+", "database_position 911 1030 1500", "query_position 1 120 120",
                "alignment 1", "query t3 shared", "strand +/+", "database_position 611 730 1500", "query_position 1 120 120" }, Hits(files[1]));
            Assert.Contains("Unambiguous similarities identified for 2 tags", files[2]);
            Assert.Contains("IDs of ambigious transcripts" + Environment.NewLine + "t3 shared", files[2]);
            Assert.Contains("IDs of not identified transcripts" + Environment.NewLine + "t4 nowhere", files[2]);
            Assert.StartsWith("Could not read the query sequences", Assert.Single(errors));
        }

        [Fact]
        public void Search454AlignsAcrossAShorterHomopolymerOnBothStrands()
        {
            Random random = new Random(2);
            string gene = RandomDna(random, 500) + "TTGGGGGGCA" + RandomDna(random, 1000);
            // Indices 500-509 hold TTGGGGGGCA, so the six G's are at indices 502-507; skipping
            // index 503 leaves a 129-base tag with a run of five G's, set against database
            // 441-570.
            string shortRun = gene.Substring(440, 63) + gene.Substring(504, 66);

            string[] files = Search(NewSettings(true, false), Fasta("gene", gene), new List<string>(),
                Fasta("plus", shortRun, "minus", ReverseComplement(shortRun)));

            Assert.Equal(new string[] {
                "alignment 1", "query plus", "strand +/+", "database_position 441 570 1510", "query_position 1 129 129",
                "alignment 1", "query minus", "strand +/-", "database_position 441 570 1510", "query_position 1 129 129" }, Hits(files[0]));
            // A gap of one G in a run of six costs less than opening an ordinary gap (11).
            string[] scores = files[0].Split('\n').Where(l => l.StartsWith("score ")).ToArray();
            // 129 * 3 - 11 = 376 is what a full match with one ordinary gap opening would score;
            // every hit must beat it.
            Assert.All(scores, s => Assert.True(float.Parse(s.Substring(6), System.Globalization.CultureInfo.InvariantCulture) > 129 * 3 - 11));
        }

        /// <summary>
        /// Exons start with A and end with C, introns run GT...AG, so no exon's alignment runs on
        /// into an intron by chance.
        /// </summary>
        private static string Exon(Random random, int length)
        {
            // The length counts the leading A and the trailing C.
            return "A" + RandomDna(random, length - 2) + "C";
        }

        private static string Intron(Random random, int length)
        {
            // The length counts the GT and the AG.
            return "GT" + RandomDna(random, length - 4) + "AG";
        }

        [Fact]
        public void IntronSearchJoinsExonsIntoOneHit()
        {
            Random random = new Random(3);
            string[] exons = { Exon(random, 80), Exon(random, 80), Exon(random, 70) };
            // The gene is 200 + 80 + 620 + 80 + 620 + 70 + 830 = 2500 bases, so the exons lie at
            // 201-280, 901-980 and 1601-1670.
            string gene = RandomDna(random, 200) + exons[0] + Intron(random, 620) + exons[1] + Intron(random, 620) + exons[2] + RandomDna(random, 830);

            string[] files = Search(NewSettings(false, true), Fasta("gene", gene), new List<string>(), Fasta("three exons", string.Concat(exons)));

            // One container of three parts is expected: a single alignment line, then the query,
            // strand and position lines of each part.
            Assert.Equal(new string[] { "alignment 3",
                "query three exons", "strand +/+", "database_position 201 280 2500", "query_position 1 80 230",
                "query three exons", "strand +/+", "database_position 901 980 2500", "query_position 81 160 230",
                "query three exons", "strand +/+", "database_position 1601 1670 2500", "query_position 161 230 230" }, Hits(files[0]));
        }

        [Fact]
        public void Intron454SearchJoinsExonsOfAMinusStrandTag()
        {
            Random random = new Random(4);
            string[] exons = { Exon(random, 90), Exon(random, 90) };
            // 300 + 90 + 810 + 90 + 1210 = 2500 bases; the exons lie at 301-390 and 1201-1290.
            string gene = RandomDna(random, 300) + exons[0] + Intron(random, 810) + exons[1] + RandomDna(random, 1210);

            string[] files = Search(NewSettings(true, true), Fasta("gene", gene), new List<string>(), Fasta("two exons", ReverseComplement(string.Concat(exons))));

            // Query positions 1-90 go with the first exon, although those are the tag's last 90
            // bases as written, so the positions of a minus-strand hit count along its reverse
            // complement.
            Assert.Equal(new string[] { "alignment 2",
                "query two exons", "strand +/-", "database_position 301 390 2500", "query_position 1 90 180",
                "query two exons", "strand +/-", "database_position 1201 1290 2500", "query_position 91 180 180" }, Hits(files[0]));
        }
    }
}
