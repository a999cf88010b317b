/*
 * Plain data struct holding the items to flank, flank lengths, and a total-length mode flag.
 */
using Bio.Seq;
using System.Collections.Generic;

namespace GalteVio
{
    public struct ExtractFlankingSettings
    {
        public bool totalFlankMode;
        public List<IPositionable> toFlank;
        public int flank5Prime;
        public int flank3Prime;
        public int totalFlankLength;
    }
}
