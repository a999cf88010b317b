/*
 * Runs a tag-to-gene BlastN search from the command line and then a de-novo SNP identification on
 * its alignment output. It first reads leading dash options, then the gene file, the output file
 * and one or more tag files. Both models report through console handlers. The SNP step uses fixed
 * thresholds and writes a .snp file beside the output. The program returns 1 after printing the
 * usage text, and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PanCom;

namespace PanComExample
{
    /// <summary>
    /// A caller of PanCom's tag-to-gene BlastN: builds Settings_BlastN from the arguments, runs
    /// Model_BlastN.StartSearch and prints the report; then runs the de-novo SNP identification
    /// (Model_SNPIdentification_deNovo.IdentifySNPs) on the alignment file and prints its report.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // The values the BlastN presets use (BlastNFactory).
            Settings_BlastN settings = new Settings_BlastN();
            settings.WordLength = 11;
            settings.DiagonalLength = 3;
            settings.LowComplexityThreshold = 100;
            settings.HitScore = 3;
            settings.MismatchPenalty = 5;
            settings.PenaltyGapExist = 11;
            settings.PenaltyGapExtend = 1.5;
            settings.HomopolymereCrossPenalty = 40;
            settings.UnambiguityScoreDifference = 10;
            settings.Use454Extension = false;
            settings.UseIntronIdentification = false;
            settings.UseMaximumDistanceBetweenExons = false;
            bool useIndels = false;
            List<string> qualityFiles = new List<string>();

            int i = 0;
            // Options are read only while arguments start with "-"; the first other argument ends
            // the loop, leaving i at the gene file.
            for (; i < args.Length && args[i].StartsWith("-"); i++)
            {
                if (args[i] == "-454")
                {
                    settings.Use454Extension = true;
                }
                else if (args[i] == "-intron")
                {
                    settings.UseIntronIdentification = true;
                    settings.IntronPolishingAlgorithm = Settings_BlastN.IntronPolishing.KeepBestOverlap;
                    // The intron option also lowers the diagonal length from 3 to 2 and picks the
                    // KeepBestOverlap polishing.
                    settings.DiagonalLength = 2;
                }
                else if (args[i] == "-maxdistance" && i + 1 < args.Length)
                {
                    settings.UseMaximumDistanceBetweenExons = true;
                    // ++i consumes the value, so the loop skips it; a non-numeric value makes
                    // Convert.ToInt32 throw a FormatException.
                    settings.MaximumDistanceBetweenExons = Convert.ToInt32(args[++i]);
                }
                else if (args[i] == "-indels")
                {
                    useIndels = true;
                }
                else if (args[i] == "-quality" && i + 1 < args.Length)
                {
                    // May be repeated; each occurrence adds one quality file.
                    qualityFiles.Add(args[++i]);
                }
                else
                {
                    // An unknown dash argument, or -maxdistance or -quality with no value after
                    // it, stops the loop with i still on it, and the check below then prints the
                    // usage text.
                    break;
                }
            }
            // Needs the gene file, the output file and at least one tag file; e.g. "-454 g.fa
            // o.aln t.fa" leaves i = 1 and 4 - 1 = 3 positionals, which is enough.
            if (args.Length - i < 3 || args[i].StartsWith("-"))
            {
                Console.WriteLine("usage: PanComExample [-454] [-intron [-maxdistance <bp>]] [-indels] [-quality <tags.qual>]... <genes.fasta> <output.aln> <tags.fasta> [<tags.fasta> ...]");
                Console.WriteLine("writes <output.aln> (tags with one hit), <output>_ambiguous.aln and <output>Report.txt,");
                Console.WriteLine("then the SNPs found in <output.aln> to <output>.snp");
                return 1;
            }
            settings.DatabaseSequences = new string[] { args[i] };
            settings.OutputFile = args[i + 1];
            // Every positional after the first two is a query file; e.g. five positionals give
            // three query files.
            settings.QuerySequences = new string[args.Length - i - 2];
            Array.Copy(args, i + 2, settings.QuerySequences, 0, settings.QuerySequences.Length);

            Model_BlastN model = new Model_BlastN(settings);
            // Progress, errors and completion from the search are routed to the console printers
            // below.
            model.ReportProgress += new ReportUpdater(PrintProgress);
            model.Error += new ReportUpdater(PrintError);
            model.WorkFinished += new WorkFinished(PrintFinished);
            model.StartSearch();
            Console.WriteLine(model.ReportInfo.ToString());

            Settings_SNP snpSettings = new Settings_SNP();
            snpSettings.FilesContainingAlignments = new string[] { settings.OutputFile };
            // Replaces or adds the extension: "o.aln" becomes "o.snp", and "o" becomes "o.snp".
            snpSettings.OutputFile = Path.ChangeExtension(settings.OutputFile, ".snp");
            snpSettings.MaxAlignmentChunks = 1000;
            snpSettings.UseIndels = useIndels;
            snpSettings.Use454Settings = settings.Use454Extension == true;
            snpSettings.MinAllelFrequency = 2;
            snpSettings.MinAlleleFrequencyPercent = 10;
            snpSettings.MinAlleles = 2;
            snpSettings.MaxAlleles = 4;
            snpSettings.MinCoverageOfSite = 4;
            snpSettings.NeighborhoodAlignmentQuality = 5;
            snpSettings.NeighborhoodSequenceQuality = 5;
            // Quality data is used only when at least one -quality argument was given.
            snpSettings.UseQualityFiles = qualityFiles.Count > 0;
            snpSettings.FilesContainingTheSequenceQuality = qualityFiles.ToArray();

            Model_SNPIdentification_deNovo snpModel = new Model_SNPIdentification_deNovo(snpSettings);
            snpModel.Error += new ReportUpdater(PrintError);
            snpModel.Report += new ReportUpdater(PrintReport);
            snpModel.IdentifySNPs();
            Console.WriteLine("SNPs written to {0}", snpSettings.OutputFile);
            return 0;
        }

        private static void PrintReport(StringBuilder sb)
        {
            Console.WriteLine(sb.ToString());
        }

        private static void PrintProgress(StringBuilder sb)
        {
            // Prints the reported text followed by "tags searched".
            Console.WriteLine("{0} tags searched", sb);
        }

        private static void PrintError(StringBuilder sb)
        {
            Console.Error.WriteLine("Error: {0}", sb);
        }

        private static void PrintFinished()
        {
            Console.WriteLine("Search finished");
        }
    }
}
