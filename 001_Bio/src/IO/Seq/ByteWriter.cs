/*
 * Writes each sequence record to a file stream as raw bytes: the name followed by 0xFE, the
 * comment followed by 0xFE, one byte per residue, then 0xFF to end the record. Each character is
 * cast to byte, keeping only its low 8 bits. For a record named "chr1" with no comment, the bytes
 * are the four name bytes, FE, FE, the residues and FF.
 */
using System.Collections.Generic;
using System.IO;
using Bio.Seq;

namespace Bio.IO.Seq
{
    /// <summary>
    /// This writer writes the sequences as bytes to a file stream.
    /// Not Threaded!!
    /// </summary>
    public class ByteWriter<TSimpleSequence> : ISequenceWriter<TSimpleSequence> where TSimpleSequence : ISimpleSequence
    {
        private FileStream fs;
        public ByteWriter(string path)
            : this(new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
        {
        }

        public ByteWriter(FileStream fs)
        {
            this.fs = fs;
        }

        public void WriteSequences(List<TSimpleSequence> sequences)
        {
            foreach (TSimpleSequence seq in sequences)
            {
                //write length of arrays
                string name = seq.Name;
                string comment = seq.Comment;
                byte[] bName = new byte[name.Length + 1];
                // A null comment leaves this one-byte array, which holds only the terminator. The
                // copy loop below then runs zero times, so comment is never dereferenced.
                byte[] bComment = new byte[1];
                if (comment != null)
                    bComment = new byte[comment.Length + 1];

                //write name
                for (int i = 0; i < name.Length; i++)
                {
                    bName[i] = (byte)name[i];
                }
                bName[bName.Length - 1] = 0xFE;

                //write comment
                for (int i = 0; i < (bComment.Length - 1); i++)
                {
                    bComment[i] = (byte)comment[i];
                }
                bComment[bComment.Length - 1] = 0xFE;

                //write name, comment
                fs.Write(bName, 0, bName.Length);
                fs.Write(bComment, 0, bComment.Length);

                //write sequence
                ISequence sq = seq.Sequence;
                for (int i = 0; i < sq.Length; i++)
                    fs.WriteByte((byte)sq[i]);

                //sequence split
                fs.Write(new byte[] { 255 }, 0, 1);
            }
        }

        public void Close()
        {
            this.fs.Close();
        }
    }
}
