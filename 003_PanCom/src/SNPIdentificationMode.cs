namespace PanCom
{
    /// <summary>
    /// Picks whether SNPs are found without reference sequences or checked against given reference
    /// sites.
    /// </summary>
    public enum SNPIdentificationMode
    {
        /// <summary>
        /// We don't have reference sequences.
        /// Test SNPs for being polymorphic
        /// </summary>
        deNovo,
        /// <summary>
        /// We have reference sequences
        /// Check if there are any SNPs corresponding to the reference sequences
        /// </summary>
        SNPSites
    }
}
