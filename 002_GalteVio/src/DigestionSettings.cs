namespace GalteVio
{
    /// <summary>
    /// Setting Struct for the SSR Digestion Mode
    /// </summary>
    public struct DigestionSettings
    {
        /// <summary>
        /// minimum size of the required sequence
        /// </summary>
        public int digestToSize;
        /// <summary>
        /// Allowance for exceeding this size
        /// </summary>
        public int overhead;
    }
}
