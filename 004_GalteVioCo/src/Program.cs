/*
 * Runs a console microsatellite (SSR) search: it reads command-line options into an
 * SSRSearchSettings object, checks them and the input files, then either prints usage text and
 * exits or hands the files and settings to Model_SSRSearch. Arguments are read in two passes over
 * args, first for the mode and then for every other option, so mode defaults never override values
 * given explicitly. Each problem found only sets the single displayHelp flag. Nothing stops early,
 * so every check still runs and the usage text is printed once, after validation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalteVioSearchSupport;
using Bio.Repetitive.Microsat;

namespace GalteVioCo
{
    class Program
    {
        /// <summary>
        /// Returns without searching whenever displayHelp ends up true. A non-numeric value for a
        /// numeric option makes Convert.ToInt32 throw a FormatException during parsing, before any
        /// check runs, and no exception is caught here.
        /// </summary>
        static void Main(string[] args)
        {
            GalteVioSearchSupport.SSRSearchSettings SSRSearchSettings = new SSRSearchSettings();
            List<string> inputFiles = new List<string>();
            // The default output name stays relative to the current directory until it is made
            // absolute further down, and -o replaces it.
            string outputFile = "results" + ".sciRo";
            // Set by any failure: an unknown mode, a trailing option without a value, no input, a
            // missing input file, or a setting out of range.
            bool displayHelp = false;

            // Fixing the culture to en-US makes the seconds printed at the end use '.' as the
            // decimal separator, whatever the machine's regional settings are.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

            //default search settings
            SSRSearchSettings.minLength = 15;
            // These defaults are the ones for mmfp, the default mode. The mode pass below changes
            // only minRep for pl and mismatchPenalty for mmvp and leaves the other values as set
            // here.
            SSRSearchSettings.minRep = 5;
            SSRSearchSettings.misaDefinition = "14-7-5-4-4-4";
            SSRSearchSettings.mismatchPenalty = 5;
            SSRSearchSettings.mmao = 3;
            SSRSearchSettings.requiredScore = 15;
            SSRSearchSettings.searchMode = SSRSearchMode.MisMatchFixedPenalty;
            SSRSearchSettings.seedMinLength = 8;
            SSRSearchSettings.seedMinRep = 3;

            // The mode is read in a separate first pass so that its mode-specific defaults are in
            // place before any explicit option is read. The second loop can then override them:
            // "-mode mmvp -p 2" leaves the penalty at 2, not 1. Merging the two loops would make
            // the result depend on argument order. Every option takes a value, so the last
            // argument is never read as one.
            for (int i = 0; i < args.Length - 1; i++)
            {
                // The token after -mode is taken as its value. If -mode appears twice, both cases
                // run in order, so "-mode mmvp -mode mmfp" ends in mmfp with the penalty of 1 left
                // over from mmvp.
                if (args[i] == "-mode")
                {
                    string mode = args[i + 1];
                    switch (mode)
                    {
                        // pl lowers minRep from 5 to 3, and an explicit -r still wins because it
                        // is read in the second pass.
                        case "pl":
                            SSRSearchSettings.searchMode = SSRSearchMode.PerfectLength;
                            SSRSearchSettings.minRep = 3;
                            break;
                        case "pr":
                            SSRSearchSettings.searchMode = SSRSearchMode.PerfectRepeats;
                            break;
                        case "misa":
                            SSRSearchSettings.searchMode = SSRSearchMode.PerfectMISA;
                            break;
                        case "mmfp":
                            SSRSearchSettings.searchMode = SSRSearchMode.MisMatchFixedPenalty;
                            break;
                        case "mmvp":
                            SSRSearchSettings.searchMode = SSRSearchMode.MisMatchVariablePenalty;
                            SSRSearchSettings.mismatchPenalty = 1;
                            break;
                        // Any other string, including a different case such as "MMFP", leads to
                        // the usage text, since the string switch is case-sensitive, and
                        // searchMode keeps its earlier value.
                        default:
                            displayHelp = true;
                            break;
                    }
                }
            }

            // Each token is compared with every option name on its own, so unknown tokens are
            // skipped silently. A repeated scalar option keeps its last value: "-l 20 -l 30"
            // leaves minLength at 30.
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "-i")
                {
                    // -i is the only option that accumulates: "-i a.fa -i b.fa" adds two files,
                    // kept in argument order.
                    inputFiles.Add(args[i + 1]);
                }
                if (args[i] == "-o")
                {
                    outputFile = args[i + 1];
                }

                if (args[i] == "-l")
                {
                    // No range check is done while parsing. All limits are tested together after
                    // both passes.
                    SSRSearchSettings.minLength = Convert.ToInt32(args[i + 1]);
                }
                if (args[i] == "-r")
                {
                    SSRSearchSettings.minRep = Convert.ToInt32(args[i + 1]);
                }
                if (args[i] == "-m")
                {
                    // The MISA definition is stored as text, and its format is not checked here.
                    SSRSearchSettings.misaDefinition = args[i + 1];
                }
                if (args[i] == "-s")
                {
                    SSRSearchSettings.requiredScore = Convert.ToInt32(args[i + 1]);
                }
                if (args[i] == "-p")
                {
                    SSRSearchSettings.mismatchPenalty = Convert.ToInt32(args[i + 1]);
                }
                if (args[i] == "-seedl")
                {
                    SSRSearchSettings.seedMinLength = Convert.ToInt32(args[i + 1]);
                }
                if (args[i] == "-seedr")
                {
                    SSRSearchSettings.seedMinRep = Convert.ToInt32(args[i + 1]);
                }
                
                if (args[i] == "-mmao")
                {
                    SSRSearchSettings.mmao = Convert.ToInt32(args[i + 1]);
                }
                
            }

            // An option given last has no value, so only the usage text is printed.
            if (args.Length > 0 && new[] { "-mode", "-i", "-o", "-l", "-r", "-m", "-s", "-p", "-seedl", "-seedr", "-mmao" }.Contains(args[args.Length - 1]))
            {
                displayHelp = true;
            }

            // Zero -i options means there is nothing to search.
            if (inputFiles.Count < 1)
            {
                displayHelp = true;
            }

            // The loop does not stop at a missing file, so every path is still resolved to its
            // full form.
            for (int i = 0; i < inputFiles.Count; i++)
            {
                FileInfo inputFile = new FileInfo(inputFiles[i]);
                if (inputFile.Exists == false)
                {
                    displayHelp = true;
                }
                // FullName turns a relative path into an absolute one based on the current
                // directory. The list is updated in place, so later code sees only absolute paths.
                inputFiles[i] = inputFile.FullName;
            }
            // The output path is only made absolute. It is not checked for existence.
            outputFile = new FileInfo(outputFile).FullName;

            
            //check parameters for validness
            if (SSRSearchSettings.minRep < 2 || SSRSearchSettings.mmao > 10 || SSRSearchSettings.minLength < 8 || SSRSearchSettings.seedMinRep < 2 || SSRSearchSettings.seedMinLength < 8 || SSRSearchSettings.requiredScore < 8 || SSRSearchSettings.mismatchPenalty < 1)
            {
                // The limits apply whatever the mode, so "-mode pl -s 5" also shows the usage
                // text. mmao has only an upper bound of 10, and the other values have only lower
                // bounds.
                displayHelp = true;
            }
            

            //print usage and exit if parameters are not valid
            if (displayHelp)
            {
                // This text is printed only when some check failed. The method then returns, and
                // no model is created.
                Console.WriteLine("GalteVioCo; The GalteVio Console for Microsatellite Search ");
                Console.WriteLine("Parameters not sufficient or valid; Use default parameters if uncertain");
                Console.WriteLine("Example call: GalteVioCo -i input1.fa -i input2.fa");
                Console.WriteLine("Example call: GalteVioCo -i input.fasta -mode mmfp -s 15 -seedl 9 -seedr 4 -p 5 -o result.td");
                Console.WriteLine();
                Console.WriteLine("Obligatory parameters:");
                Console.WriteLine("-i           :input file(s); (multiple) fasta files; obligatory parameter");
                Console.WriteLine("             :several files may be specified");
                Console.WriteLine();
                Console.WriteLine("Optional parameters:");
                Console.WriteLine("-o           :output file; optional paramter; default: result.sciRo");
                Console.WriteLine("                Attention; the extension of the output file has to be either: '.sciRo' or '.td'");
                Console.WriteLine("                '.sciRo' is the recommendet output and '.td' is in tabdelimited for easy parsing");
                Console.WriteLine("-mode        :SSR-search mode; optional parameter; default: mmfp");
                Console.WriteLine("               possible modes are: pl, pr, misa, mmfp, mmvp");
                Console.WriteLine("               pl - perfect length: search for perfect microsatellites specify the minimum length");
                Console.WriteLine("               pr - perfect repeats: search for perfect microsatellites specify the minimum repeats");
                Console.WriteLine("               misa - misa mode: search for perfect microsatellites specify the minimum repeats for");
                Console.WriteLine("                 each microsatellite type individually, eg. 14-7-5-4-4-4 ");
                Console.WriteLine("               mmfp - mismatched fixed penalty: search for imperfect microsatellites using a");
                Console.WriteLine("                  minimum score and a fixed mismatch penalty (default mode)");
                Console.WriteLine("               mmvp - mismatched variable penalty: search for imperfect microsatellites using a");
                Console.WriteLine("                  minimum score and a variable mismatch penalty; penalty = motifLength x specifiedValue");
                Console.WriteLine();
                Console.WriteLine();
                Console.WriteLine("Parameters for pl-mode (perfect length):");
                Console.WriteLine("-l          :minimum length of a microsatellite in bp; optional parameter; default 15");
                Console.WriteLine("            :minimum = 8");
                Console.WriteLine("-r          :minimum repeats of a microsatellite; optional parameter; default 3");
                Console.WriteLine("            :minimum = 2");
                Console.WriteLine();
                Console.WriteLine("Parameters for pr-mode (perfect repeats):");
                Console.WriteLine("-r          :minimum repeats of a microsatellite; optional parameter; default 5");
                Console.WriteLine();
                Console.WriteLine("Parameters for misa-mode):");
                Console.WriteLine("-m          :minimum repeats for each microsatellite type; optional parameter; default 14-7-5-4-4-4");
                Console.WriteLine("             e.g: at least 14 repeats for a mononucleotide microsatellite");
                Console.WriteLine("                  at least 5 repeats for a trinucleotide microsatellite and so on");
                Console.WriteLine();
                Console.WriteLine("Parameters for mmfp-mode (mismatched fixed penalty):");
                Console.WriteLine("-s          :score; optional parameter; default 15");
                Console.WriteLine("            :minimum = 8");
                Console.WriteLine("-p          :mismatch penalty; optional parameter; default 5");
                Console.WriteLine("            :minimum = 1");
                Console.WriteLine("-seedl      :minimum length of a SSR-seed; optional parameter; default 8");
                Console.WriteLine("            :minimum = 8");
                Console.WriteLine("-seedr      :minimum repeats of a SSR-seed; optional parameter; default 3");
                Console.WriteLine("            :minimum = 2");
                Console.WriteLine("-mmao       :maximum mismatches at once; optional parameter; default 3");
                Console.WriteLine("              this value refers to the depth of the recursion, cpu time increases with this value ");
                Console.WriteLine("            :maximum = 10");
                Console.WriteLine();
                Console.WriteLine("Parameters for mmvp-mode (mismatched variable penalty):");
                Console.WriteLine("-s          :score; optional parameter; default 15");
                Console.WriteLine("            :minimum = 8");
                Console.WriteLine("-p          :variable mismatch penalty; optional parameter; default 1");
                Console.WriteLine("              the mismatch penalty is calculated = variablePenalty x SSR-motif length");
                Console.WriteLine("            :minimum = 1");
                Console.WriteLine("-seedl      :minimum length of a SSR-seed; optional parameter; default 8");
                Console.WriteLine("            :minimum = 8");
                Console.WriteLine("-seedr      :minimum repeats of a SSR-seed; optional parameter; default 3");
                Console.WriteLine("            :minimum = 2");
                Console.WriteLine("-mmao       :maximum mismatches at once; optional parameter; default 3");
                Console.WriteLine("            :maximum = 10");
                Console.WriteLine();
                Console.WriteLine();
                Console.WriteLine("Thank you for using GalteVioCo");
                Console.WriteLine("Please report bugs to: support@microsat-tools.example");
                Console.WriteLine("You may display overall statistics for your microsatellite search using GalteVio");
                return;
            }

            // Reached only with at least one existing input file and all settings inside the
            // checked ranges.
            Model_SSRSearch model = new Model_SSRSearch();
            // The absolute paths are copied into an array in the same order as they were given
            // with -i.
            string[] sequenceFiles = new string[inputFiles.Count];
            for (int i = 0; i < inputFiles.Count; i++)
            {
                sequenceFiles[i] = inputFiles[i];
            }
            model.SequenceFiles = sequenceFiles;
            model.SaveFile = outputFile;
            // The settings object is passed as filled in above, and SearchTime is read only after
            // this call returns.
            model.StartSSRSearch(SSRSearchSettings);

            // TotalSeconds is a double, formatted with the en-US culture set at the start.
            Console.WriteLine("SSR search finished in {0} sec", model.SearchTime.TotalSeconds);
            Console.WriteLine("Thank you for using GalteVioCo");

        }
    }
}
