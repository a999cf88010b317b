using System;
using System.Collections.Generic;
using System.IO;
using Bio.SNP;

namespace Bio.IO.SNP
{
    /// <summary>
    /// class to parse tabular delimited refSNP files
    /// refSNPs are official SNPs provided by the dbSNP database.
    /// they are very usfull for many bioinformatic stunts.
    /// </summary>
    public class RefSNPReader
    {
        private StreamReader sr;

        private readonly int bufferSize;

        /// <summary>
        /// The count belongs to this reader, so it runs on across the reads of its one file.
        /// </summary>
        public int linecount;

        /// <summary>
        /// constructor to set StreamReader and bufferSize
        /// </summary>
        /// <param name="sr">StreamReader which contains sequence</param>
        /// <param name="bufferSize">size of the buffer</param>
        public RefSNPReader(StreamReader sr, int bufferSize)
        {
            this.sr = sr;
            this.bufferSize = bufferSize;
        }

        /// <summary>
        /// constructor to set StreamReader only.
        /// default buffer size = 5000
        /// </summary>
        /// <param name="sr">StreamReader which contains sequence</param>
        public RefSNPReader(StreamReader sr)
        {
            this.sr = sr;
            this.bufferSize = 5000;
        }

        /// <summary>
        /// reads the complete tabular delimited RefSNP-File and returns a List of RefSNPs.
        /// </summary>
        /// <returns></returns>
        public List<RefSNP> ReadRefSNPs()
        {
            List<RefSNP> rsn = new List<RefSNP>();
            string l = "";

            // Each call returns at most bufferSize records, so the caller keeps calling until it
            // gets an empty list.
            while (rsn.Count < bufferSize && (l = sr.ReadLine()) != null)
            {
                linecount++;
                l = l.Trim();
                // Lines before the sixth line of the file are skipped as the header.
                if (l != "" && linecount >= 6)
                    rsn.Add(ParseTabDelimitedRefSNP(l));
            }

            return rsn;
        }

        private RefSNP ParseTabDelimitedRefSNP(string toParse)
        {
            string[] splittet = toParse.Split(new char[] { '\t' });
            // Every data line must have exactly 22 tab-separated columns, otherwise it throws.
            if (splittet.Length != 22)
                throw new Exception("Error during reading of Tab Delimited RefSNP-File.");
            splittet[10] = splittet[10].Trim();
            splittet[11] = splittet[11].Trim();
            splittet[13] = splittet[13].Trim();
            splittet[14] = splittet[14].Trim();
            splittet[15] = splittet[15].Trim();

            // The decimal separator is fixed to a dot, so parsing the frequency columns does not
            // depend on the current culture.
            System.Globalization.NumberFormatInfo formatInfo = new System.Globalization.NumberFormatInfo();
            formatInfo.NumberDecimalSeparator = ".";
            return new RefSNP(
                Convert.ToInt32(splittet[0]),
                Convert.ToInt32(splittet[1]),
                Convert.ToInt32(splittet[2]),
                Convert.ToInt32(splittet[3]),
                Convert.ToInt32(splittet[4]),
                Convert.ToInt32(splittet[5]),
                splittet[6],
                splittet[7],
                Convert.ToInt32(splittet[8]),
                splittet[9],
                splittet[10] == "" ? null : new int?(Convert.ToInt32(splittet[10])),
                splittet[11] == "" ? null : new int?(Convert.ToInt32(splittet[11])),
                splittet[12].Contains(",") ? splittet[12].Split(new char[] { ',' }) : null,
                splittet[13] == "" ? null : new double?(double.Parse(splittet[13],formatInfo)),
                splittet[14] == "" ? null : new double?(double.Parse(splittet[14],formatInfo)),
                splittet[15] == "" ? null : new double?(double.Parse(splittet[15],formatInfo)),
                Convert.ToInt32(splittet[16]),
                splittet[17] == "1" ? true : false,
                splittet[18] == "1" ? true : false,
                Convert.ToInt32(splittet[19]),
                Convert.ToInt32(splittet[20]),
                splittet[21]);
        }
    }
}
