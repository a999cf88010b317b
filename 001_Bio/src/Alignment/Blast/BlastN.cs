/*
 * Runs a nucleotide BLAST-style search of one query at a time against a fixed set of database
 * sequences. It is built from parts that must be set before the first query: hash constructor,
 * seed processor, dynamic programming algorithm, significator and post processor. The first
 * GetAlignment call builds the database word table, which is kept for later queries. Each query,
 * and unless disabled its reverse complement, is cut into overlapping words that are looked up in
 * the table; the seed processor filters the hits, and each surviving seed is optionally scored
 * ungapped and then extended by anchored dynamic programming. Significant alignments from both
 * strands go to the post processor, and a progress event fires every ProgressToReport queries.
 */
using System;
using System.Collections.Generic;
using Bio.Alignment.Pairwise;
using Bio.Seq; 

namespace Bio.Alignment.Blast
{
    /// <summary>
    /// Does single threaded BlastN
    /// </summary>
    public class BlastN
    {
        private IBlastHashtableConstructor hasher;
        private IBlastSeedProcessor seedProcessor; 
        private ISignificator significator;
        private IBlastPostProcessor postProcessor; 
        /// <summary>
        /// Counts GetAlignment calls over the object's life; Reporter fires when the count is a
        /// multiple of progressToReport.
        /// </summary>
        private int progressCounter = 0;                                                    //use for tracking progress. 
        private int progressToReport = 100;                                                 //number of iterations before reporting progress. 
        private IAnchoredDynamicProgramming anchoredDynamic;                                //SmithWatermanGotoh, HeuristicBanded, Heuristic_half_double, Heuristic_half
        private bool ignoreSeedsOverlappingWithLastAlignment;                               //If true, skips seeds that are in the region of the last alignment. 
        private bool searchReverseComplement = true;                                        //If true, blasts both + and -plus strands
        private bool ungappedExtensionPhase = true; 
        /// <summary>
        /// Copied from the hash constructor when HashConstructor is set, so query words match the
        /// database word length.
        /// </summary>
        private int wordSize;
        /// <summary>
        /// Null until the first query builds it, then reused.
        /// </summary>
        private DNADictionary<List<BlastHashSeed>> hashSeeds = null;
        private SubstitutionMatrix substitutionMatrix = null;
        private List<NucleotideSequence> databaseSequences = null;
        /// <summary>
        /// Only consulted when ungapped extension is on; with it off, every seed goes straight to
        /// gapped extension.
        /// </summary>
        private float minScoreForGapedExtension;                                                //If ungapped extension score < minScoreForGapedExtension, then don't do a gapped extension. 

        public event BlastNProgressReporter Reporter;

        public BlastN(List<NucleotideSequence> databaseSequences, SubstitutionMatrix substitutionMatrix)
        {
            this.databaseSequences = databaseSequences; 
            this.substitutionMatrix = substitutionMatrix;
        }

        /// <summary>
        /// Wraps the single sequence in a list, so CreateHashTable will pick the single-sequence
        /// table overload.
        /// </summary>
        public BlastN(NucleotideSequence databaseSequence, SubstitutionMatrix substitutionMatrix)
        {
            this.databaseSequences = new List<NucleotideSequence>();
            databaseSequences.Add(databaseSequence); 

            this.substitutionMatrix = substitutionMatrix;
        }

        /// <summary>
        /// Returns an array of Pairwose Alignment objects that can contain multiple Exons and Introns. 
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public List<IPairwiseAlignmentContainer> GetAlignment(NucleotideSequence query)
        {
            //Create Hashtable
            if (hashSeeds == null)
            {
                // Building here means HashConstructor must already be set; setting it later does
                // not rebuild the table.
                CreateHashTable();
            }

            List<PairwiseNucleotideSequenceAlignment> tempAlignments = new List<PairwiseNucleotideSequenceAlignment>();
            tempAlignments.AddRange(GetNucleotideSequenceAlignmentsSingleStrand(query, true));
            if (searchReverseComplement)
            {
                // Minus-strand alignments are appended after the plus-strand ones in one pooled
                // list.
                tempAlignments.AddRange(GetNucleotideSequenceAlignmentsSingleStrand(query, false)); 
            }

            // Counts every query, whether or not it aligned.
            progressCounter++;
            if (Reporter != null)
            {
                if (progressCounter % progressToReport == 0)
                {
                    Reporter(progressCounter);
                }
            }

            // The post processor chooses which of the pooled alignments from both strands are
            // returned.
            return postProcessor.GetAlignments(tempAlignments);
        }

        /// <summary>
        /// Creates the hashtable. 
        /// </summary>
        private void CreateHashTable()
        {
            // A single database sequence uses the overload whose seeds carry no sequence index;
            // any other count uses the list overload, which throws at 65535 or more sequences.
            if (databaseSequences.Count == 1)
            {
                hashSeeds = hasher.GetBlastHashtable(databaseSequences[0]);
            }
            else
            {
                hashSeeds = hasher.GetBlastHashtable(databaseSequences);
            }
        }

        private List<PairwiseNucleotideSequenceAlignment> GetNucleotideSequenceAlignmentsSingleStrand(INucleotideSequence query, bool plusStrand)
        {
            ISequence queryS;
            if (plusStrand)
            {
                queryS = query.Sequence;
            }
            else 
            {
                // For the minus strand the query is reverse complemented, so query positions in
                // its seeds and alignments refer to the reverse complement.
                queryS = NucleotideSequenceUtility.GetReverseComplement(query.Sequence); 
            }
            List<PairwiseNucleotideSequenceAlignment> alignment = new List<PairwiseNucleotideSequenceAlignment>(); 
            List<BlastSeed> seeds = GetSeeds(queryS);
            if (seeds == null)
            {
                return null; 
            }
            // Seeds are ordered with the BlastUtility comparer named for database ID, database
            // position, then query position; the overlap skip below only works if seeds of one
            // database sequence arrive in rising database position.
            seeds.Sort(new BlastUtility.SortBlastSeed_DatabaseID_DatabasePosition_QueryPosition()); 
            // Both markers start at -1, so no seed is skipped before the first significant
            // alignment.
            int previousDatabaseSeed = -1;                                                          //Keeps position of the previous database seed. Low (but nonzero) chance for false positives. 
            int previousDatabaseID = -1;

            for (int i = 0; i < seeds.Count; i++)
            {
                // With the flag on, a seed is skipped when it is in the same database sequence as
                // the last kept alignment and starts at or before its last database position;
                // after an alignment with EndDatabase 500, a seed at 499 is skipped and one at 500
                // is tried.
                if (!(ignoreSeedsOverlappingWithLastAlignment && (seeds[i].DatabaseID == previousDatabaseID && seeds[i].DatabaseStartPosition <= previousDatabaseSeed)))
                {
                    NucleotideSequence db = databaseSequences[seeds[i].DatabaseID];
                    AnchoredUngappedExtension extend = null;
                    //This block is added to take advantage of the fact that seeds are sorted by DocID first.  
                    if (ungappedExtensionPhase)
                    {
                        // Seed positions are passed one higher than the stored offsets, as in the
                        // gapped call below.
                        extend = new AnchoredUngappedExtension(db.Sequence, queryS, substitutionMatrix, seeds[i].DatabaseStartPosition + 1, seeds[i].QueryStartPosition + 1, 30);
                    }
                    // Gapped extension runs when the ungapped phase is off (extend stays null) or
                    // when the ungapped score reaches the minimum.
                    if (extend == null || extend.Score >= minScoreForGapedExtension)
                    {
                        // A new dynamic programming object is requested from the configured one
                        // for each seed, anchored at the seed and told the strand.
                        IAnchoredDynamicProgramming dyn = anchoredDynamic.NewDynamicProgramming(db.Sequence, queryS, substitutionMatrix, seeds[i].DatabaseStartPosition + 1, seeds[i].QueryStartPosition + 1, plusStrand);
                        PairwiseNucleotideSequenceAlignment result = new PairwiseNucleotideSequenceAlignment(dyn.GetAlignment(), db.Name, query.Name, dyn.Start_Database, dyn.Start_Query, dyn.End_Database, dyn.End_Query);
                        result.SubstitutionMatrix = substitutionMatrix;
                        result.Score = dyn.Score;
                        result.PlusPlusStrand = plusStrand; 
                        result.AlgorithmUsedForAlignment = dyn.GetType();
                        result.Significator = significator; 
                        // Parent lengths are the full query length (reverse complemented on the
                        // minus strand) and the full database sequence length.
                        result.LengthQueryParent = queryS.Length; 
                        result.LengthDatabaseParent = (int)db.Length; 
                        // Only significant alignments are kept and move the overlap markers;
                        // rejected ones leave them unchanged.
                        if (result.IsSignificant())
                        {
                            alignment.Add(result);
                            previousDatabaseID = seeds[i].DatabaseID;
                            previousDatabaseSeed = result.EndDatabase - 1;
                        }
                    }
                }
            }
            return alignment;
        }


        /// <summary>
        /// Gets and extends seeds.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        private List<BlastSeed> GetSeeds(ISequence query)
        {
            List<BlastSeed> seeds = new List<BlastSeed>();
            // Query words start at every position, even when the database index is
            // non-overlapping; with database words at multiples of 11, any shared stretch of 21
            // bases holds a whole indexed word and so yields a seed. A query shorter than wordSize
            // gives no words.
            int counter = query.Length - wordSize + 1; 
            for (int i = 0; i < counter; i++)
            {
                List<BlastHashSeed> hits = null;
                ISequence word = query.SubSequence(i, wordSize); 
                if (hashSeeds.ContainsKey(word))
                {
                    // Words nulled as low complexity return a null list here and add no seeds.
                    hits = hashSeeds[word];
                }
                if (hits != null)
                {
                    foreach (BlastHashSeed hashSeed in hits)
                    {
                        // Each database occurrence of the word becomes a seed paired with query
                        // offset i.
                        seeds.Add(new BlastSeed(hashSeed, i));
                    }
                }
            }
            //Resolve literal and streak pairs by tossing if < minscore or resolve as diagonal if > minscore
            return seedProcessor.GetSeeds(seeds); 
        }


        
        /// <summary>
        /// Performs preprocessing function of Blast. 
        /// </summary>
        public IBlastSeedProcessor SeedProcessor
        {
            get { return seedProcessor; }
            set { seedProcessor = value; }
        }

        /// <summary>
        /// Sets the hash constructor, and sets the wordsize to accomodate the type constructor. 
        /// </summary>
        public IBlastHashtableConstructor HashConstructor
        {
            get { return hasher; }
            // Setting this also updates wordSize, so it must be set before the first GetAlignment.
            set { hasher = value;
                  wordSize = hasher.Wordsize; 
            }
        }
        
        /// <summary>
        /// Performs post processing function of Blast 
        /// </summary>
        public IBlastPostProcessor PostProcessor
        {
            get { return postProcessor; }
            set { postProcessor = value; }
        }

        public ISignificator Significator
        {
            get { return significator; }
            set { significator = value;}
        }

        public IAnchoredDynamicProgramming AnchoredDynamicProgrammingAlgorithm
        {
            get { return anchoredDynamic; }
            set { anchoredDynamic = value; }
        }

        public bool IgnoreSeedsOverlapingWithLastAlignment
        {
            get { return ignoreSeedsOverlappingWithLastAlignment; }
            set { ignoreSeedsOverlappingWithLastAlignment = value; }
        }

        public bool UngappedExtension
        {
            get { return ungappedExtensionPhase; }
            set { ungappedExtensionPhase = value; }
        }

        public bool SearchReverseComplement
        {
            get { return searchReverseComplement; }
            set { searchReverseComplement = value; }
        }

        public float MinimumScoreDuringGapedExtension
        {
            get { return minScoreForGapedExtension; }
            set { minScoreForGapedExtension = value; }
        }

        /// <summary>
        /// Reporter fires on every N-th GetAlignment call.
        /// </summary>
        public int ProgressToReport
        {
            get { return progressToReport; }
            set { progressToReport = value; }
        }
    }
}
