/*
 * Reads SNP records from a tab-delimited text stream in batches of at most bufferSize. Blank and
 * '#' lines are skipped, and a ';Mode halfSNP' or ';Mode fullSNP' header sets whether every SNP is
 * marked full. This header must come before the first data line, because each parsed SNP casts the
 * stored mode to bool and a null mode makes that cast throw. The stream position and the mode
 * persist between calls, so repeated ReadSNPs calls continue through the file, and an empty list
 * marks its end.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Bio.SNP;
using Bio.Seq;

namespace Bio.IO.SNP
{
    /// <summary>
    /// This class can be used to extract snp information from a snp-file.
    /// The file has to be tab-delimited.
    /// </summary>
    public class SNPReader
    {
        private StreamReader sr;
        private readonly int bufferSize;
        /// <summary>
        /// Null until a ';Mode' line is read; after that it never changes and ';' lines are no
        /// longer treated as headers.
        /// </summary>
        private bool? snpAlleleMode = null;

        public SNPReader(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        public SNPReader(StreamReader sr)
        {
            this.sr = sr;
            this.bufferSize = 5000;
        }

        public List<Bio.SNP.SNP> ReadSNPs()
        {
            List<Bio.SNP.SNP> snps = new List<Bio.SNP.SNP>();

            string l = "";
            // The count is tested before ReadLine, so once a batch is full no further line is
            // consumed and the next call starts at the following line.
            while (snps.Count < bufferSize && (l = sr.ReadLine()) != null)
            {
                l = l.Trim();
                if (l != "" && !l.StartsWith("#"))
                {
                    //read header
                    if (snpAlleleMode == null && l.StartsWith(";"))
                    {
                        // While the mode is unknown, ';' lines other than ';Mode' are skipped;
                        // once it is set, a ';' line falls through to the SNP parser.
                        if (l.StartsWith(";Mode"))
                        {
                            // Takes the word after the first space, e.g. "fullSNP" from ";Mode
                            // fullSNP"; a line with no space has no second element and throws.
                            string s = l.Split(' ')[1];

                            if (s == "halfSNP")
                            {
                                snpAlleleMode = false;
                                continue;
                            }
                            else if (s == "fullSNP")
                            {
                                snpAlleleMode = true;
                                continue;
                            }
                            else
                            {
                                throw new InvalidDataException("Invalid SNP mode");
                            }
                        }
                    }
                    else //parse SNPs
                    {
                        snps.Add(this.ParseTabDelimitedSNP(l));
                    }
                }
            }
            return snps;
        }

        /// <summary>
        /// Columns 0, 1, 5 and 6 and the first characters of columns 3 and 4 go to the constructor.
        /// Column 2 is the strand, 7 the validity, 8 to 11 optional integers and 12 an optional
        /// allele ID. Fewer than eight columns throw.
        /// </summary>
        private Bio.SNP.SNP ParseTabDelimitedSNP(string toParse)
        {
            string[] l = toParse.Split('\t');
            if (l.Length < 8)
            {
                throw new Exception("Error during reading of Tab Delimited SNP-File.");
            }
            Bio.SNP.SNP sp = new Bio.SNP.SNP(l[0], l[1], l[3][0], l[4][0], l[5], l[6]);
            // Only the exact text "+/+" counts as plus/plus, just as only the exact text "True" in
            // column 7 counts as valid.
            sp.PlusPlusStrand = l[2] == "+/+" ? true : false;
            sp.IsFullSNP = (bool)snpAlleleMode;
            sp.Valid = l[7] == "True" ? true : false;
            if (l.Length > 8 && l[8] != null && l[8] != "")
            {
                sp.DistanceFromAlignmentEnd = Convert.ToInt32(l[8]);
            }
            if (l.Length > 9 && l[9] != null && l[9] != "")
            {
                sp.AlignmentQualityTokens = Convert.ToInt32(l[9]);
            }
            if (l.Length > 10 && l[10] != null && l[10] != "")
            {
                sp.SequenceQualityAtSite = Convert.ToInt32(l[10]);
            }
            if (l.Length > 11 && l[11] != null && l[11] != "")
            {
                sp.SequenceQualityInNeighborhood = Convert.ToInt32(l[11]);
            }
            if (l.Length > 12)
            {
                l[12] = l[12].Trim();
                if (l[12] != null && l[12] != "" && l[12] != "")
                {
                    sp.AlleleID = l[12];
                }
            }

            return sp;
        }
    }
}
