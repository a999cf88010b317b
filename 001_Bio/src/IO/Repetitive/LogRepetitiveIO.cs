/*
 * Saves and loads repetitive-sequence indexes as a flat binary file. The file holds one byte for
 * the word size, then one value per hash slot in hash order: 2 bytes each for the UInt16 pair of
 * methods and 4 bytes each for the int pair. The writers take values from the index's dictionary
 * for hashes 0 to Count-1. The readers build a new dictionary, read 4^wordsize values, add them
 * under hashes 0, 1, 2 and so on, and wrap the result in a new index. A file must be read with the
 * method whose width matches the one it was written with, and byte order is that of BitConverter
 * on the running machine.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Bio.Seq;
using Bio.Repetitive;

namespace Bio.IO.Repetitive
{
    public static class LogRepetitiveIO
    {
        public static bool WriteRepetitiveSequenceIndexUshort(RepetitiveSequenceIndexUshort repS, string path)
        {
            FileStream fS = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            DNADictionary<UInt16> dnaD = repS.Dictionary;
            // Stored as a single byte, so only word sizes up to 255 survive a round trip.
            int wordsize = repS.Wordsize;
            ///write wordsize as the first byte
            fS.Write(new byte[] { (byte)wordsize },0,1);
            ///write dict
            for (int i = 0; i < dnaD.Count; i++)
            {
                fS.Write(BitConverter.GetBytes(dnaD.GetValueForHash(i)),0,2);
            }
            fS.Flush();
            fS.Close();
            return true;
        }

        public static RepetitiveSequenceIndexUshort ReadRepetitiveSequenceIndexUshort(string path)
        {
            FileStream fS = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] bytes = new byte[1];
            fS.Read(bytes,0, 1);
            int wordsize = bytes[0];
            DNADictionary<UInt16> dnaD = new DNADictionary<UInt16>(wordsize);
            bytes = new byte[2];
            // The number of values to read comes from the word size, not the file length: word
            // size 3 gives 64 values, so the file is 1 + 64 × 2 = 129 bytes.
            double hashCount = Math.Pow(4d, wordsize);
            for (int i = 0; i < hashCount; i++)
            {
                fS.Read(bytes,0,2);
                dnaD.Add(i, BitConverter.ToUInt16(bytes,0));
            }
            fS.Close();

            return new RepetitiveSequenceIndexUshort(dnaD,wordsize);
        }

        public static bool WriteRepetitiveSequenceIndexInt(RepetitiveSequenceIndexInt repS, string path)
        {
            FileStream fS = new FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            DNADictionary<int> dnaD = repS.Dictionary;
            int wordsize = repS.Wordsize;
            ///write wordsize as the first byte
            fS.Write(new byte[] { (byte)wordsize }, 0, 1);
            ///write dict
            for (int i = 0; i < dnaD.Count; i++)
            {
                fS.Write(BitConverter.GetBytes(dnaD.GetValueForHash(i)), 0, 4);
            }
            fS.Flush();
            fS.Close();
            return true;
        }

        public static RepetitiveSequenceIndexInt ReadRepetitiveSequenceIndexInt(string path)
        {
            FileStream fS = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            byte[] bytes = new byte[1];
            fS.Read(bytes, 0, 1);
            int wordsize = bytes[0];
            DNADictionary<int> dnaD = new DNADictionary<int>(wordsize);
            bytes = new byte[4];
            // Same layout with 4-byte values: word size 2 gives 16 values and a file of 1 + 16 × 4
            // = 65 bytes.
            double hashCount = Math.Pow(4d, wordsize);
            for (int i = 0; i < hashCount; i++)
            {
                fS.Read(bytes, 0, 4);
                dnaD.Add(i, BitConverter.ToInt32(bytes, 0));
            }
            fS.Close();

            return new RepetitiveSequenceIndexInt(dnaD, wordsize);
        }
    }
}
