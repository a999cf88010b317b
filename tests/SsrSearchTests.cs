/*
 * Checks the repeat search from settings to output file, and its parts on their own. The theory
 * writes a four-record FASTA to a temp file, runs Model_SSRSearch in one mode with the values from
 * Settings, reads the saved file back with the reader that matches its extension, and compares the
 * text built by Describe. The other tests run the searcher classes through Search, call the
 * console Main by reflection, and check motif standardization and the mapping from extension to
 * writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Bio.IO.Repetitive.Microsat;
using Bio.Repetitive.Microsat;
using Bio.Seq;
using GalteVioSearchSupport;
using Xunit;

namespace Tests
{
    public class SsrSearchTests
    {
        // p: perfect (AT)10 and (CAG)7; m: (AC) with one substitution; n: lowercase (ga)8 and (TG)
        // with one N; none: no repeat.
        private const string Fasta =
            ">p\nGCTAGGCTTACGATATATATATATATATATATGCCTTAGCGATCCAGCAGCAGCAGCAGCAGCAGTTGC\n" +
            ">m\nGCTAGGCTTACGACACACACACACACAGACACACACACGGTCC\n" +
            ">n\nGCTAGGCTTACGgagagagagagagagaCTTAGCNNGCTATGTGTGTGTGNGTGTGTGTGTGCATCC\n" +
            ">none\nGCTAGGCTTACGATCGGATCCAGTTGCACTG\n";

        /// <summary>
        /// Expected for record p in every mode. Positions are 1-based and inclusive, and a perfect
        /// repeat scores its length: AT 13-32 spans 32 - 13 + 1 = 20 bases and scores 20.
        /// </summary>
        private const string Perfect = "p AT 13-32 20 0|p CAG 45-65 21 0|";

        /// <summary>
        /// Settings as GalteVioCo sets them for each mode.
        /// </summary>
        private static SSRSearchSettings Settings(SSRSearchMode mode)
        {
            SSRSearchSettings settings = new SSRSearchSettings();
            settings.searchMode = mode;
            settings.minLength = 15;
            settings.minRep = mode == SSRSearchMode.PerfectLength ? 3 : 5;
            // Gives one minimum repeat count per motif length. The MISA test shows it: with 7 for
            // two-base motifs an (AC)6 is not reported, and with 6 it is.
            settings.misaDefinition = "14-7-5-4-4-4";
            // The two mismatch modes differ here only in this penalty, so m AC 13-38 is expected
            // to score 20 in one and 23 in the other.
            settings.mismatchPenalty = mode == SSRSearchMode.MisMatchVariablePenalty ? 1 : 5;
            settings.mmao = 3;
            settings.requiredScore = 15;
            settings.seedMinLength = 8;
            settings.seedMinRep = 3;
            return settings;
        }

        /// <summary>
        /// Joins "parent motif start-end score mismatches|" for each SSR in list order, so a whole
        /// result compares as one string and an empty result as "".
        /// </summary>
        private static string Describe(IEnumerable<SSR> ssrs)
        {
            return string.Concat(ssrs.Select(s => string.Format("{0} {1} {2}-{3} {4} {5}|", s.ParentName, s.Motif_Found, s.Start, s.End, s.Score, s.Mismatches)));
        }

        /// <summary>
        /// Names the sequence "s", which is why the direct searcher tests expect every entry to
        /// begin with "s".
        /// </summary>
        private static List<SSR> Search(string sequence, Func<INucleotideSequence, ISSRSearcher> searcher)
        {
            return searcher(new NucleotideSequence("s", SequenceFactory.GetDefaultSequence(sequence))).GetSSR();
        }

        /// <summary>
        /// Only PerfectRepeats also reports the 10- and 11-base runs such as m AC 29-38, which are
        /// shorter than the 15-base minLength set for the other modes. The two mismatch modes
        /// instead report m AC 13-38 and n TG 41-62 as single SSRs with one mismatch each.
        /// </summary>
        [Theory]
        [InlineData(SSRSearchMode.PerfectLength, ".sciRo", Perfect + "m AC 13-27 15 0|n GA 13-28 16 0|")]
        [InlineData(SSRSearchMode.PerfectRepeats, ".td", Perfect + "m AC 13-27 15 0|m AC 29-38 10 0|n GA 13-28 16 0|n TG 41-50 10 0|n GT 52-62 11 0|")]
        [InlineData(SSRSearchMode.PerfectMISA, ".sciRo", Perfect + "m AC 13-27 15 0|n GA 13-28 16 0|")]
        [InlineData(SSRSearchMode.MisMatchFixedPenalty, ".td", Perfect + "m AC 13-38 20 1|n GA 13-28 16 0|n TG 41-62 16 1|")]
        [InlineData(SSRSearchMode.MisMatchVariablePenalty, ".sciRo", Perfect + "m AC 13-38 23 1|n GA 13-28 16 0|n TG 41-62 19 1|")]
        public void SearchWritesTheModesSSRsToTheOutputFile(SSRSearchMode mode, string extension, string expected)
        {
            string fasta = Path.GetTempFileName();
            string output = Path.ChangeExtension(Path.GetTempFileName(), extension);
            File.WriteAllText(fasta, Fasta);
            try
            {
                Model_SSRSearch model = new Model_SSRSearch();
                model.SequenceFiles = new[] { fasta };
                model.SaveFile = output;
                // The output is opened right after this returns, so the test relies on the search
                // having written the whole file by then.
                model.StartSSRSearch(Settings(mode));

                using (StreamReader sr = new StreamReader(output))
                {
                    ISSRReader reader = extension == ".td" ? (ISSRReader)new SSRReaderTabDelimited(sr) : new SSRReaderGalteVio(sr);
                    List<SSR> ssrs = reader.ReadSSRs();

                    Assert.Equal(expected, Describe(ssrs));
                    Assert.All(ssrs, s => Assert.Equal(mode, s.SearchMode));
                    // Record n is lowercase in the input, and its GA repeat must come back
                    // lowercase; Single also requires exactly one GA result.
                    Assert.Equal("gagagagagagagaga", ssrs.Single(s => s.Motif_Found == "GA").Sequence.ToString());
                    // Four is the number of FASTA records, counting none, which has no repeat.
                    Assert.Equal(4, reader.ReadInfo().fileCount);
                }
            }
            finally
            {
                File.Delete(fasta);
                File.Delete(output);
            }
        }

        /// <summary>
        /// Each call must stop at the usage message: with no arguments, with an input file that
        /// does not exist, and with the real input plus "-r 1".
        /// </summary>
        [Theory]
        [InlineData(false, new string[0])]
        [InlineData(false, new[] { "-i", "missing.fa" })]
        [InlineData(true, new[] { "-r", "1" })]
        public void GalteVioCoPrintsUsageAndSearchesNothing(bool withInput, string[] args)
        {
            string fasta = Path.GetTempFileName();
            string output = Path.ChangeExtension(Path.GetTempFileName(), ".td");
            File.WriteAllText(fasta, Fasta);
            // The output path is always passed, so its absence at the end shows that the program
            // wrote nothing.
            List<string> all = new List<string>(args) { "-o", output };
            if (withInput)
                all.AddRange(new[] { "-i", fasta });

            MethodInfo main = Assembly.Load("GalteVioCo").GetType("GalteVioCo.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            TextWriter console = Console.Out;
            StringWriter captured = new StringWriter();
            // Console output is captured for the message checks and is restored in finally so that
            // later tests keep the real console.
            Console.SetOut(captured);
            try
            {
                main.Invoke(null, new object[] { all.ToArray() });
            }
            finally
            {
                Console.SetOut(console);
                File.Delete(fasta);
            }

            Assert.Contains("Parameters not sufficient or valid", captured.ToString());
            Assert.DoesNotContain("SSR search finished", captured.ToString());
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void PerfectSearchReportsEachStretchOnceInItsShortestMotif()
        {
            // (AT)7 + A, then a break, then (A)16 and (GGC)5 + GG
            List<SSR> ssrs = Search("ATATATATATATATACAAAAAAAAAAAAAAAATGGCGGCGGCGGCGGCGGT", s => new PerfectSSRSearch_TotalLength(s, 15, 3));

            // (AT)7 plus A forms one 15-base repeat at 1-15, and the C at 16 ends it. The As at
            // 17-32 appear once, as motif A, and (GGC)5 plus GG at 34-50 scores 17.
            Assert.Equal("s AT 1-15 15 0|s A 17-32 16 0|s GGC 34-50 17 0|", Describe(ssrs));
            Assert.Equal("ATATATATATATATA", ssrs[0].Sequence.ToString());
        }

        [Fact]
        public void MisaTakesOneMinimumRepeatCountPerMotifLength()
        {
            // (AC)6 and (AAG)5 + A
            string sequence = "ACACACACACACTTAAGAAGAAGAAGAAGA";

            // (AAG)5 meets the trinucleotide minimum of 5, while (AC)6 misses the dinucleotide
            // minimum of 7; the definition with 6 and 6 reverses both.
            Assert.Equal("s AAG 15-30 16 0|", Describe(Search(sequence, s => new PerfectSSRSearch_MISA(s, "14-7-5-4-4-4"))));
            Assert.Equal("s AC 1-12 12 0|", Describe(Search(sequence, s => new PerfectSSRSearch_MISA(s, "14-6-6-4-4-4"))));
        }

        [Fact]
        public void MotifsAreStandardizedOverRotationsAndForFullyOverBothStrands()
        {
            // Each result is the alphabetically first rotation of the motif or of its reverse
            // complement. TG becomes CA on the other strand and rotates to AC; of CTG, TGC, GCT,
            // CAG, AGC and GCA, AGC comes first.
            Assert.Equal("AC", SSRUtility.FullyStandardizeMotif("TG"));
            Assert.Equal("AC", SSRUtility.FullyStandardizeMotif("ca"));
            Assert.Equal("AGC", SSRUtility.FullyStandardizeMotif("CTG"));

            SSR ssr = new SSR("s", "TG", SequenceFactory.GetSmallSequence("TGTGTGTG"), 1, 8, 8, 0, SSRSearchMode.PerfectLength);
            // Partial standardization rotates on the found strand only, while Motif_RC_Found is
            // the reverse complement of TG without rotation.
            Assert.Equal("GT", ssr.Motif_PartiallyStandardized);
            Assert.Equal("AC", ssr.Motif_FullyStandardized);
            Assert.Equal("CA", ssr.Motif_RC_Found);
        }

        [Fact]
        public void MismatchedSearchScoresPenalizesAndLimitsMismatchesInARow()
        {
            // (CA)7, GG, (CA)9: two mismatches in a row between two seeds
            string sequence = "GCTAGGCTTACGCACACACACACACAGGCACACACACACACACACATTGGCTAG";

            // The GG at 27-28 is bridged, so both seeds form one SSR at 13-46 with two mismatches.
            // It scores 22 with a fixed penalty of 5 and 28 with a variable penalty of 1.
            Assert.Equal("s CA 13-46 22 2|", Describe(Search(sequence, s => new MismatchedSSRSearch_FixedPenalty(s, 15, 8, 3, 3, 5))));
            Assert.Equal("s CA 13-46 28 2|", Describe(Search(sequence, s => new MismatchedSSRSearch_VariablePenalty(s, 15, 8, 3, 3, 1))));
            // With 1 instead of 3 as the fourth argument, the two mismatches in a row are not
            // bridged. Only the second seed, 29-46, remains, scoring its 18 bases.
            Assert.Equal("s CA 29-46 18 0|", Describe(Search(sequence, s => new MismatchedSSRSearch_FixedPenalty(s, 15, 8, 3, 1, 5))));
            // A first argument of 23 is above both the joined score of 22 and the lone seed's 18,
            // so nothing is reported.
            Assert.Equal("", Describe(Search(sequence, s => new MismatchedSSRSearch_FixedPenalty(s, 23, 8, 3, 3, 5))));
            // two mismatches at penalty 12 cost more than the 14 bases of the first seed gain
            Assert.Equal("s CA 29-46 18 0|", Describe(Search(sequence, s => new MismatchedSSRSearch_FixedPenalty(s, 15, 8, 3, 3, 12))));
        }

        [Theory]
        [InlineData(".sciRo", SSRFileMode.GalteVio, typeof(SSRWriterGalteVio))]
        [InlineData(".td", SSRFileMode.TabDelimited, typeof(SSRWriterTabDelimited))]
        [InlineData(".sput", SSRFileMode.Sputnik, typeof(SSRWriterSputnik))]
        [InlineData(".m1sput", SSRFileMode.ModifiedSputnikI, typeof(SSRWriterModifiedSputnik1))]
        [InlineData(".m2sput", SSRFileMode.ModifiedSputnikII, typeof(SSRWriterModifiedSputnik2))]
        public void ExtensionSelectsFileModeAndWriter(string extension, SSRFileMode mode, Type writer)
        {
            Assert.Equal(mode, SSRUtility.GetSSRFileModeFromExtension(extension));
            // StreamWriter.Null lets the factory build a writer without a file.
            Assert.IsType(writer, SSRUtility.SSRWriterFactory(mode, StreamWriter.Null));
        }
    }
}
