/*
 * Makes sequence IDs unique. GetUniqueIDMatrix groups equal IDs and renames each member of a
 * repeated group by appending _1, _2 and so on. It maps each original ID to a queue of the new
 * names, so ["a", "b", "a"] maps "a" to "a_1" and "a_2" and maps "b" to "b". An instance built on
 * that map hands the names out through GetUniqueID, one per call in queue order. Callers must
 * therefore ask in the same order as the original list.
 */
using System;
using System.Collections.Generic;

namespace Bio.Seq
{
    public class UniqueSeqID
    {

        private Dictionary<string, Queue<string>> uniqueIDMatrix;

        public UniqueSeqID(Dictionary<string, Queue<string>> uniqueIDMatrix)
        {
            this.uniqueIDMatrix = uniqueIDMatrix;
        }

        public static Dictionary<string, Queue<string>> GetUniqueIDMatrix(List<string> sequenceIDs)
        {
            Dictionary<string, List<string>> checkIDMatrix = new Dictionary<string, List<string>>();

            for (int id = 0; id < sequenceIDs.Count; id++)
            {
                List<string> tempList;
                if (checkIDMatrix.ContainsKey(sequenceIDs[id]))
                {
                    tempList = checkIDMatrix[sequenceIDs[id]];
                    tempList.Add(sequenceIDs[id]);
                }
                else
                {
                    tempList = new List<string>();
                    tempList.Add(sequenceIDs[id]);
                    checkIDMatrix.Add(sequenceIDs[id], tempList);
                }
            }

            Dictionary<string, Queue<string>> uniqueIDMatrix = new Dictionary<string, Queue<string>>(checkIDMatrix.Count);

            //order sequences with the same id
            //and give them new unique ids


            foreach (string id in checkIDMatrix.Keys)
            {
                List<string> usedIDs = checkIDMatrix[id];

                if (usedIDs.Count > 1)
                    for (int usedID = 0; usedID < usedIDs.Count; usedID++)
                    {
                        usedIDs[usedID] += '_' + (usedID + 1).ToString();

                        // If a new name equals an ID from the input, '*' is appended until it no
                        // longer matches one. With inputs "a", "a" and "a_1", the first "a"
                        // becomes "a_1*".
                        while(checkIDMatrix.ContainsKey( usedIDs[usedID] ) )
                            usedIDs[usedID] += '*';
                    }

                Queue<string> uniqueIDs = new Queue<string>(usedIDs.Count);

                foreach (string uID in usedIDs)
                    uniqueIDs.Enqueue(uID);

                uniqueIDMatrix.Add(id, uniqueIDs);
            }

            return uniqueIDMatrix;
        }

        public static Dictionary<string, Queue<string>> GetUniqueIDMatrix(List<INucleotideSequence> nucleotideSequences)
        {
            List<string> ids = new List<string>(nucleotideSequences.Count);

            // The foreach casts each element to NucleotideSequence, so an element of any other
            // INucleotideSequence type throws InvalidCastException. A null Name makes the
            // dictionary throw ArgumentNullException.
            foreach (NucleotideSequence nuc in nucleotideSequences)
                ids.Add(nuc.Name);

            return GetUniqueIDMatrix(ids);
        }

        public static Dictionary<string, Queue<string>> GetUniqueIDMatrix(List<INucSeqInfo> nucSeqInfos)
        {
            List<string> ids = new List<string>(nucSeqInfos.Count);

            foreach (NucSeqInfo nuc in nucSeqInfos)
                ids.Add(nuc.Name);

            return GetUniqueIDMatrix(ids);
        }

        /// <summary>
        /// Returns false at the first repeated ID. The dictionary's default comparison is ordinal
        /// and case-sensitive, so "a" and "A" count as different.
        /// </summary>
        public static bool HasUniqueIDs(List<string> sequenceIDs)
        {
            Dictionary<string, bool> checkIDMatrix = new Dictionary<string, bool>();

            for (int id = 0; id < sequenceIDs.Count; id++)
            {
                if (checkIDMatrix.ContainsKey(sequenceIDs[id]))
                    return false;
                else
                    checkIDMatrix.Add(sequenceIDs[id], true);
            }

            return true;
        }


        /// <summary>
        /// Each call removes one name from the queue in the map passed to the constructor, so an ID
        /// yields as many names as it occurred. One more call, or an unknown ID, throws
        /// ArgumentException.
        /// </summary>
        public string GetUniqueID(string seqID)
        {
            if (uniqueIDMatrix.ContainsKey(seqID)  && uniqueIDMatrix[seqID].Count > 0)
                return uniqueIDMatrix[seqID].Dequeue();
            else
                throw new ArgumentException("The sequence matrix does not contain this sequence, make sure to use the appropriate sequence matrix");
        }
    }
}
