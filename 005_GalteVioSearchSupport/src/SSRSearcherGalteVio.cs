using Bio.Repetitive.Microsat;
using Bio.Seq;
using System;

namespace GalteVioSearchSupport
{
    /// <summary>
    /// Being a struct, the settings are copied into the searcher, so changes made after
    /// construction do not affect a search.
    /// </summary>
    public struct SSRSearchSettings
    {
        //use SSRSearchMode to set the mode of the search:
        //MinRep will be used in addition to the repeats of the search settings
        //MinLength will be used in addition to repeats of the search mode
        //MisaDefinition will be used in addtion to the repeats of the search mode
        //of the search setting.
        // The mismatch settings will be used for the fixed penalty and variable penalty search modes

        public SSRSearchMode searchMode;

        //settings for the perfectssrsearch searchmodes:
        public String misaDefinition;
        public int minRep;
        public int minLength;

        //settings for the fixedpenaltymismatchedsearch and variablepenaltymismatchedserach::
        public int mismatchPenalty;
        /// <summary>
        /// This field is passed as the fifth argument to both mismatched search constructors.
        /// </summary>
        public int mmao; // Maximum mismatches at once
        public int seedMinLength;
        public int seedMinRep;
        public int requiredScore;
    };

    /// <summary>
    /// Stores the settings for a SSR search and allows for a SSR search to be done.
    /// <para/>
    /// The search mode will indicate which properties to this class will be used.
    /// For example, if the searchMode is <see cref="SSRSearchMode.PerfectMISA"/>, then the field misaDefinition will be used for the search but the
    /// mismatched search fields will be ignored.
    /// </summary>
    public sealed class SSRSearcherGalteVio : SSRSearch
    {
        SSRSearchSettings settings;
        

        /// <summary>
        /// The settings are not validated here, so an unsupported mode only fails when the first
        /// sequence is searched.
        /// </summary>
        public SSRSearcherGalteVio(SSRSearchSettings settings, String[] sequenceFiles, String ssrOutput)
            : base(sequenceFiles, ssrOutput)
        {
            this.settings = settings;
        }


        protected override ISSRSearcher GetSSRSearcherForNucleotideSequence(INucleotideSequence sequence)
        {
            switch (settings.searchMode)
            {
                case SSRSearchMode.PerfectRepeats:
                    // The value 3 is fixed here, and only minRep comes from the settings.
                    return new PerfectSSRSearch_MinimumRepeats(sequence, 3, settings.minRep);

                case SSRSearchMode.PerfectLength:
                    // This mode also takes minRep, so both minLength and minRep must be set.
                    return new PerfectSSRSearch_TotalLength(sequence, settings.minLength, settings.minRep);

                case SSRSearchMode.PerfectMISA:
                    return new PerfectSSRSearch_MISA(sequence, settings.misaDefinition);

                case SSRSearchMode.MisMatchFixedPenalty:
                    // The fixed and variable penalty modes take the same arguments in the same
                    // order, so only the search class differs.
                    return new MismatchedSSRSearch_FixedPenalty(sequence, settings.requiredScore, settings.seedMinLength, settings.seedMinRep, settings.mmao, settings.mismatchPenalty);

                case SSRSearchMode.MisMatchVariablePenalty:
                    return new MismatchedSSRSearch_VariablePenalty(sequence, settings.requiredScore, settings.seedMinLength, settings.seedMinRep, settings.mmao, settings.mismatchPenalty);
            }

            // This is reached for any mode value that is not listed, and it is thrown per sequence
            // during StartSearch after the output file has been opened.
            throw new Exception("Error during SSR search; no valid SSRSearch mode has been specified");
        }
    }
}
