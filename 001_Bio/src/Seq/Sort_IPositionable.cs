/*
 * Compares IPositionable items for sorting, either by parent name and then start position or by
 * inclusive length, in ascending or descending order. The mode lives in a public field set by the
 * constructor and read on every Compare call. Compare is an explicit IComparer<TIPos>
 * implementation, so it is reached through the interface, for example when an instance is passed
 * to List.Sort.
 */
using System.Collections.Generic;
using System;

namespace Bio.Seq
{
    public class Sort_IPositionable<TIPos> : IComparer<TIPos> where TIPos : IPositionable
    {
        /// <summary>
        /// Public and read on each comparison, so assigning a new mode between sorts changes the
        /// ordering of the next sort.
        /// </summary>
        public PositionableSortMode sortThis;

        public enum PositionableSortMode
        {
            ParentName_StartPosition_Ascending, ParentName_StartPosition_Descending, Length_Ascending, Length_Descending
        }

        public Sort_IPositionable(PositionableSortMode sortMode)
        {
            sortThis = sortMode;
        }

        /// <summary>
        /// Tests the modes in turn and returns from the first one that matches. A value outside the
        /// four enum members falls through to the exception at the end.
        /// </summary>
        int IComparer<TIPos>.Compare(TIPos seqA, TIPos seqB)
        {
            if (sortThis == PositionableSortMode.ParentName_StartPosition_Ascending)
            {
            int i = seqA.ParentName.CompareTo(seqB.ParentName);
            
            // Different parents decide the order before starts are looked at, so starts are
            // compared only within one parent.
            if (i != 0)
            {
                return i;
            }
            
                // A lifted comparison with a null Start yields false, so such a pair, like equal
                // starts, takes the last branch and returns 0.
                if (seqA.Start < seqB.Start && seqA.Start != null && seqB.Start != null)
                {
            return -1;
                }
                else if (seqA.Start > seqB.Start && seqA.Start != null && seqB.Start != null) //seqB is before seqA
                {
            return 1;
                }
                else
                {
            return 0;
                }
            }
            if (this.sortThis == PositionableSortMode.ParentName_StartPosition_Descending)
            {
                // Parent names are still compared ascending here; only the starts are reversed.
                // Items on parents "a" and "b" keep "a" first, while within one parent a start of
                // 50 comes before a start of 10.
                int i = seqA.ParentName.CompareTo(seqB.ParentName);

                if (i != 0)
                {
                    return i;
                }

                // As in ascending mode, a null Start on either side gives 0.
                if (seqA.Start > seqB.Start && seqA.Start != null && seqB.Start != null)
                {
                    return -1;
                }
                else if (seqA.Start < seqB.Start && seqA.Start != null && seqB.Start != null) //seqB is before seqA
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            if (sortThis == PositionableSortMode.Length_Descending)
            {
                int currentLength, currentBLength;
                // Length counts both ends, so Start 10 and End 19 give 10. Value throws
                // InvalidOperationException when Start or End is null. Parent names play no part
                // in the length modes.
                currentLength = (seqA.End.Value - seqA.Start.Value + 1);
                {
                    currentBLength = (seqB.End.Value - seqB.Start.Value + 1);

                    if (currentLength < currentBLength)
                    {
                        return 1;
                    }
                    else if (currentLength > currentBLength)
                    {
                        return -1;
                    }
                    else //They are the same
                    {
                        return 0;
                    }

                }            
            }

            if (sortThis == PositionableSortMode.Length_Ascending)
            {
                int currentLength, currentBLength;
                // Same inclusive length as in descending mode; only the signs of the results are
                // swapped.
                currentLength = (seqA.End.Value - seqA.Start.Value + 1);
                {
                    currentBLength = (seqB.End.Value - seqB.Start.Value + 1);

                    if (currentLength > currentBLength)
                    {
                        return 1;
                    }
                    else if (currentLength < currentBLength)
                    {
                        return -1;
                    }
                    else //They are the same
                    {
                        return 0;
                    }

                }
            }
            // Reached only when sortThis holds a value that is not one of the four named modes,
            // such as an integer cast to the enum.
            throw new ArgumentOutOfRangeException("Error in Sort_IPositionable; No further sort mode implemented");
        }
    }
}
