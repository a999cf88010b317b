/*
 * Writes sequence-info records in the layout NucSeqInfoReader reads. A '%' header is written once
 * per writer. Each record follows as every name on a '>' line, the comment on a ';' line if it is
 * non-empty, one tab-separated 'nfo:' line of 14 values and a blank line.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// Not threaded
    /// </summary>
    public class NucSeqInfoWriter : INucSeqInfoWriter
    {
        private StreamWriter sw;
        /// <summary>
        /// Set after the first call, so later calls add records to the same file without repeating
        /// the header.
        /// </summary>
        private bool introductionWriten = false;

        public NucSeqInfoWriter(StreamWriter sw)
        {
            this.sw = sw;
        }

        public NucSeqInfoWriter(string path)
            : this(new StreamWriter(path, false, System.Text.Encoding.ASCII))
        {
        }


        public void WriteSequenceInfos(List<INucSeqInfo> sequenceInfos)
        {
            if (!introductionWriten)
            {
                this.sw.WriteLine("%>Sequence names");
                this.sw.WriteLine("%;Comment");
                this.sw.WriteLine("%nfo:\tLength\tIsUpperCase\tParentName\tStart\tEnd\tCount_A\tCount_T\tCount_U\tCount_C\tCount_G\tCount_N\tCount_Special\tCount_Invalid\tIndividual_sequences");
                sw.WriteLine();

                introductionWriten = true;
            }

            foreach (INucSeqInfo nsi in sequenceInfos)
            {
                // Names must not be null here, since its Count is read.
                for (int i = 0; i < nsi.Names.Count; i++)
                {
                    sw.WriteLine(string.Format(">{0}", nsi.Names[i]));
                }
                if (nsi.Comment != null && nsi.Comment != "")
                {
                    this.sw.WriteLine(string.Format(";{0}", nsi.Comment));
                }
                // A null Start or End formats as empty text and IsUpper as "True" or "False", both
                // of which the reader maps back.
                this.sw.WriteLine(string.Format("nfo:\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}", nsi.Length, nsi.IsUpper, nsi.ParentName, nsi.Start, nsi.End, nsi.Count_A, nsi.Count_T, nsi.Count_U, nsi.Count_C, nsi.Count_G, nsi.Count_N, nsi.Count_Special, nsi.Count_Invalid, nsi.SequenceCount));
                sw.WriteLine();
            }
        }

        public void Close()
        {
            this.sw.Close();
        }
    }
}
