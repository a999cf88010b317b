/*
 * Represents seed hits as positions in a database sequence and a query, with optional end
 * positions, offset and score that the seed processors fill in later. Database id 0 is never
 * stored: it is held as null and read back as 0, so the two mean the same. DatabaseEndPosition,
 * QueryEndPosition, Offset and Score read their nullable fields with Value, so reading one before
 * it is set throws InvalidOperationException, while End returns null instead. BlastHashSeed
 * carries only a database id and position, and one BlastSeed constructor combines it with a query
 * position.
 */
using System;
using Bio.Seq;

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// class containing seed information.
    /// </summary>
    public class BlastSeed : IPositionable, ILength
    {
        private int databaseStartPos;
        private int queryStartPos;
        private int? databaseEndPos = null;
        private int? queryEndPos = null;
        private ushort? databaseID = null;
        private int? offset = null;
        private float? score = null;

        public BlastSeed(int databasePos, int queryPos)
        {
            databaseStartPos = databasePos;
            queryStartPos = queryPos;
        }

        public BlastSeed(int databaseID, int databasePos, int queryPos)
            : this(databasePos, queryPos)
        {
            // The id is held as a ushort, so only values from 1 to 65535 are kept unchanged.
            if (databaseID != 0) { this.databaseID = (ushort)databaseID; }
        }

        public BlastSeed(int databaseID, int databasePos, int length, int queryPos)
            : this(databasePos, queryPos)
        {
            if (databaseID != 0) { this.databaseID = (ushort)databaseID; }
            // The end is inclusive: position 100 with length 11 gives end 110, and Length then
            // yields 110 - 100 + 1 = 11.
            this.databaseEndPos = databasePos + length - 1;
        }

        public BlastSeed(BlastHashSeed hashSeed, int queryPos)
            : this(hashSeed.DatabasePosition, queryPos)
        {
            this.queryStartPos = queryPos;
            if (hashSeed.DatabaseID != 0)
            { this.databaseID = (ushort)hashSeed.DatabaseID; }
            this.databaseStartPos = hashSeed.DatabasePosition;
        }

        public int DatabaseStartPosition
        {
            get { return databaseStartPos; }
        }

        public int DatabaseID
        {
            get
            {
                if (databaseID == null)
                    return 0;
                return databaseID.Value;
            }
        }

        public int QueryStartPosition
        {
            get { return queryStartPos; }
        }

        public int DatabaseEndPosition
        {
            get { return databaseEndPos.Value; }
            set { databaseEndPos = value; }
        }

        public int QueryEndPosition
        {
            get { return queryEndPos.Value; }
            set { queryEndPos = value; }
        }

        public int Offset
        {
            get { return offset.Value; }
            set { offset = value; }
        }

        public float Score
        {
            get { return score.Value; }
            set { score = value; }
        }



        #region IPositionable Members

        /// <summary>
        /// Start and End expose database coordinates only; query positions are not part of this
        /// view.
        /// </summary>
        public int? Start
        {
            get
            {
                return DatabaseStartPosition;
            }
            set { databaseStartPos = value.Value; }
        }

        public int? End
        {
            get
            {
                return databaseEndPos;
            }
            set { databaseEndPos = value.Value; }
        }

        /// <summary>
        /// Always reports false, and setting it throws, since a seed is never a root.
        /// </summary>
        public bool? IsRoot
        {
            get
            {
                return false;
            }
            set
            {
                throw new InvalidOperationException("A blast seed can never be the root");
            }
        }

        #endregion

        public string ParentName
        {
            get
            {
                return DatabaseID.ToString();
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #region ILength Members

        /// <summary>
        /// Needs a database end to be set, otherwise End.Value throws.
        /// </summary>
        public long Length
        {
            get
            {
                return End.Value - Start.Value + 1;
            }
        }

        #endregion
    }

    /// <summary>
    /// class which containing seeds 
    /// </summary>
    public class BlastHashSeed
    {
        private int databasePos;

        /// <summary>
        /// Stays null when the one-argument constructor is used, which DatabaseID reports as 0.
        /// </summary>
        private ushort? databaseID = null;

        public BlastHashSeed(int databaseID, int databasePos)
        {
            this.databaseID = (ushort)databaseID;
            this.databasePos = databasePos;
        }

        public BlastHashSeed(int databasePos)
        {
            this.databasePos = databasePos;
        }

        public int DatabaseID
        {
            get
            {
                if (databaseID == null)
                    return 0;
                return databaseID.Value;
            }
        }

        public int DatabasePosition
        {
            get
            {
                return databasePos;
            }
        }
    }
}
