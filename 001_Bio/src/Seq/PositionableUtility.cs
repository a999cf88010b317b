/*
 * Orders IPositionable items for sorting, for example by passing a comparer to List<T>.Sort.
 * Sort_IPositionable chooses its ordering from a mode stored in a field, and the two standalone
 * comparers repeat its two ParentName-and-Start orderings as fixed classes. Compare is implemented
 * explicitly, so it can only be called through an IComparer<TIPos> reference.
 */
using System.Collections.Generic;

namespace Bio.Seq
{
    public class PositionableUtility
    {
        public class Sort_IPositionable<TIPos>
             : IComparer<TIPos>
         where TIPos : IPositionable
        {
            public enum PositionableSortMode
            {
                ParentName_StartPosition_Ascending,
                ParentName_StartPosition_Descending,
                Length_Ascending,
                Length_Descending
            }

            /// <summary>
            /// Read on every Compare call. Because the field is public, changing it partway through
            /// a sort changes the ordering in the middle of that sort.
            /// </summary>
            public PositionableSortMode sortThis;

            public Sort_IPositionable(PositionableSortMode sortMode)
            {
                this.sortThis = sortMode;
            }

            #region Comparison
            // Compares by the selected sort mode.
            int IComparer<TIPos>.Compare(TIPos seqA, TIPos seqB)
            {
                // Each mode branch returns a negative, zero or positive value, as IComparer
                // requires.
                if (sortThis == PositionableSortMode.ParentName_StartPosition_Ascending)
                {
                    // ParentName is compared with its own CompareTo and decides the order whenever
                    // the two values differ. Start is consulted only when they are equal.
                    int nameOrder = seqA.ParentName.CompareTo(seqB.ParentName);

                    if (nameOrder != 0)
                    {
                        return nameOrder;
                    }
                    else
                    {
                        if (seqA.Start < seqB.Start)
                            return -1;
                        else if (seqA.Start > seqB.Start)
                            return +1;
                        else
                            return 0;
                    }
                }
                else if (sortThis == PositionableSortMode.ParentName_StartPosition_Descending)
                {
                    // Even in the descending mode, parent names stay in ascending order. Only
                    // Start is reversed, so the items under each parent are listed from the
                    // highest start to the lowest.
                    int nameOrder = seqA.ParentName.CompareTo(seqB.ParentName);

                    if (nameOrder != 0)
                    {
                        return nameOrder;
                    }
                    else
                    {
                        if (seqA.Start > seqB.Start)
                            return -1;
                        else if (seqA.Start < seqB.Start)
                            return +1;
                        else
                            return 0;
                    }
                }
                else if (sortThis == PositionableSortMode.Length_Descending)
                {
                    // Length counts both ends. For example, Start 10 and End 19 give 19 - 10 + 1 =
                    // 10.
                    int lengthA = (int)(seqA.End - seqA.Start + 1);
                    int lengthB = (int)(seqB.End - seqB.Start + 1);

                    // The signs are swapped here so that longer items sort first. A length of 12
                    // against a length of 10 returns -1.
                    if (lengthA < lengthB) return 1;
                    else if (lengthA > lengthB) return -1;
                    else return 0;
                }
                else if (sortThis == PositionableSortMode.Length_Ascending)
                {
                    int lengthA = (int)(seqA.End - seqA.Start + 1);
                    int lengthB = (int)(seqB.End - seqB.Start + 1);

                    if (lengthA > lengthB) return 1;
                    else if (lengthA < lengthB) return -1;
                    else return 0;
                }
                else
                {
                    // Reached only when the field holds a value that matches none of the four
                    // declared enum members, such as an integer cast to the enum type.
                    throw new System.ArgumentOutOfRangeException("Error in Sort_IPositionable; No further sort mode implemented");
                }
            }
            #endregion //IComparer<TIPos> Members
        }


        public class SortIPositionable_ParentName_StartPositionAscending<TIPos>
             : IComparer<TIPos>
         where TIPos : IPositionable
        {
            // Compares by ParentName, then by Start ascending.
            int IComparer<TIPos>.Compare(TIPos seqA, TIPos seqB)
            {
                // Gives the same ordering as the ascending mode of Sort_IPositionable.
                int nameOrder = seqA.ParentName.CompareTo(seqB.ParentName);

                if (nameOrder != 0)
                {
                    return nameOrder;
                }
                else
                {
                    if (seqA.Start < seqB.Start)
                        return -1;
                    else if (seqA.Start > seqB.Start)
                        return +1;
                    else
                        return 0;
                }
            }
        }

        public class SortIPositionable_ParentName_StartPositionDescending<TIPos>
             : IComparer<TIPos>
         where TIPos : IPositionable
        {
            // Compares by ParentName, then by Start descending.
            int IComparer<TIPos>.Compare(TIPos seqA, TIPos seqB)
            {
                int nameOrder = seqA.ParentName.CompareTo(seqB.ParentName);

                if (nameOrder != 0)
                {
                    return nameOrder;
                }
                else
                {
                    // Later starts sort first within the same parent. Starts of 50 and 20
                    // therefore return -1, which places 50 before 20.
                    if (seqA.Start > seqB.Start)
                        return -1;
                    else if (seqA.Start < seqB.Start)
                        return +1;
                    else
                        return 0;
                }
            }
        }


    }
}
