/*
 * Parses the text format written by NucSeqInfoWriter into sequence-info records, up to bufferSize
 * per call. '%' lines and blank lines are skipped, '>' lines supply names, a ';' line supplies the
 * comment, and a tab-separated 'nfo:' line fills in the numbers and completes the record. Any
 * other line throws. Records join the batch only when their 'nfo:' line is read, and the batch
 * limit is only reached then, so no half-read record is lost between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Bio.Seq;


namespace Bio.IO.Seq
{
    /// <summary>
    /// Not threaded
    /// </summary>
    public class NucSeqInfoReader : INucSeqInfoReader
    {
        private StreamReader sr;
        private int bufferSize = 5000;

        public NucSeqInfoReader(StreamReader sr)
        {
            this.sr = sr;
        }

        public NucSeqInfoReader(string path)
            : this(new StreamReader(path, System.Text.Encoding.ASCII))
        {
        }


        public NucSeqInfoReader(StreamReader sr, int bufferSize)
            : this(sr)
        {
            this.bufferSize = bufferSize;
        }

        public NucSeqInfoReader(string path, int bufferSize)
            : this(new StreamReader(path, System.Text.Encoding.ASCII), bufferSize)
        {
        }



        public List<INucSeqInfo> GetSequences()
        {
            string l = "";
            List<INucSeqInfo> infos = new List<INucSeqInfo>();

            NucSeqInfo cLoadingSequenceInfo = new NucSeqInfo();

            while (infos.Count < bufferSize && (l = this.sr.ReadLine()) != null)
            {
                l = l.Trim();
                if (l != "" && !l.StartsWith("%"))
                {
                    if (l.StartsWith(">"))
                    {
                        // Whether a '>' line goes through Name or is added to Names depends on
                        // whether the record's Names list already exists.
                        if (cLoadingSequenceInfo.Names == null)
                        {
                            cLoadingSequenceInfo.Name = l.Substring(1, l.Length - 1);
                        }
                        else
                        {
                            cLoadingSequenceInfo.Names.Add(l.Substring(1, l.Length - 1));
                        }
                    }
                    else if (l.StartsWith(";"))
                    {
                        // A later ';' line replaces an earlier one rather than being appended.
                        cLoadingSequenceInfo.Comment = l.Substring(1, l.Length - 1);
                    }
                    else if (l.StartsWith("nfo:"))
                    {
                        // Field 0 is "nfo:", fields 1 to 5 are length, case, parent name, start
                        // and end, 6 to 13 the counts and 14 the number of sequences, so at least
                        // 15 fields are needed.
                        string[] infoLine = l.Split('\t');
                        
                        cLoadingSequenceInfo.Length = Convert.ToInt32(infoLine[1]);
                        cLoadingSequenceInfo.IsUpper = (infoLine[2] == "True") ? true : false;
                        cLoadingSequenceInfo.ParentName = infoLine[3];
                        // An empty field or the text "null" gives a null position; the writer
                        // formats a null start or end as empty text.
                        cLoadingSequenceInfo.Start = (infoLine[4] != "" && infoLine[4] != "null") ? new int?(Convert.ToInt32(infoLine[4])) : null;
                        cLoadingSequenceInfo.End = (infoLine[5] != "" && infoLine[5] != "null") ? new int?(Convert.ToInt32(infoLine[5])) : null;
                        cLoadingSequenceInfo.Count_A = Convert.ToInt32(infoLine[6]);
                        cLoadingSequenceInfo.Count_T = Convert.ToInt32(infoLine[7]);
                        cLoadingSequenceInfo.Count_U = Convert.ToInt32(infoLine[8]);
                        cLoadingSequenceInfo.Count_C = Convert.ToInt32(infoLine[9]);
                        cLoadingSequenceInfo.Count_G = Convert.ToInt32(infoLine[10]);
                        cLoadingSequenceInfo.Count_N = Convert.ToInt32(infoLine[11]);
                        cLoadingSequenceInfo.Count_Special = Convert.ToInt32(infoLine[12]);
                        cLoadingSequenceInfo.Count_Invalid = Convert.ToInt32(infoLine[13]);
                        cLoadingSequenceInfo.SequenceCount = Convert.ToInt32(infoLine[14]);

                        infos.Add(cLoadingSequenceInfo);
                        // A fresh record for the next names, so the one already in the batch is
                        // not changed.
                        cLoadingSequenceInfo = new NucSeqInfo();
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("Somethings is wrong with the nucseqinfo");
                    }
                }
            }
            return infos;
        }

        public void Close()
        {
            this.sr.Close();
        }

    }
}
