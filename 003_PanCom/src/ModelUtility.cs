using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

using Bio;
using Bio.Alignment.Pairwise;
using Bio.GeneExpression;
using Bio.IO.Alignment;
using Bio.IO.Seq;
using Bio.Seq;
using Bio.SNP;

namespace PanCom
{ 
    /// <summary>
    /// The class contains utility methods for runing the full PanCom model.
    /// </summary>
    public static class ModelUtility
    {
        /// <summary>
        /// Given a set of PGA-files this method counts the number of alighnments for each reference gene having
        /// at least on alignment with a query gene. The returned list has the form of gene-alignment count pairs. The
        /// last parameter determines the maximal number of alignments to be aggregated in each tuple in the returned
        /// list. This is useful for restricting the memory use when analyzing big sets of PGA-files.
        /// </summary>
        /// <param name="files">An array containing the paths to the PGA-files to be aggregated.</param>
        /// <param name="maxAlignmentsPerChunk">The maximal number of alignments to be aggregated in each tuple in the returned
        /// list.</param>
        /// <returns>A list containing gene-alignment count pairs. The maximal number of alignments accumulated for
        /// each gene is less or equal to the method input parameter <paramref name="maxAlignmentsPerChunk"/>.</returns>
        public static List< Dictionary<string, int> > GetAlignmentChunks( string[] files, 
            int maxAlignmentsPerChunk )
        {
            // Maps each reference gene (DatabaseParent) to the number of alignments that name it,
            // summed over all files. Genes with no alignment never get a key, so they never appear
            // in any chunk.
            Dictionary<string, int> allAlignments = new Dictionary<string, int>();

            // Prepare genes_having_alignment dictionary
            foreach( string file in files )
            {
                StreamReader seqReader = new StreamReader( file, System.Text.Encoding.ASCII );
                // Reads the file in batches of up to 1000 alignments, so only one batch of
                // containers is held in memory at a time; the totals survive in allAlignments.
                PairwiseSequenceAlignmentReader reader = new PairwiseSequenceAlignmentReader( seqReader, 1000 );

                List<IPairwiseAlignmentContainer> aln_conts = new List<IPairwiseAlignmentContainer>();
                // An empty batch ends the loop, so an empty file adds nothing and moves on to the
                // next one.
                while( ( aln_conts = reader.ReadAlignments() ).Count > 0 )
                {
                    foreach( IPairwiseAlignmentContainer cont in aln_conts )
                    {
                        // The first alignment of a gene adds the key with count 1 and later ones
                        // increment it. Counts are summed across files, so a gene seen in two
                        // files gets one combined entry.
                        if( true == allAlignments.ContainsKey( cont.DatabaseParent ) )
                        {
                            allAlignments[ cont.DatabaseParent ] = allAlignments[ cont.DatabaseParent ] + 1;
                        }
                        else
                        {
                            allAlignments.Add( cont.DatabaseParent, 1 );
                        }
                    }
                    aln_conts.Clear();

                } // Until no more alignments to read
                // Closed only on the normal path; an exception thrown while reading leaves the
                // reader open.
                seqReader.Close();

            } // For all files

            //
            // Create next relevant chunk for parallel processing
            //
            List<Dictionary<string, int>> fileChunkCollection = new  List<Dictionary<string, int>>() ;
            // The chunk being filled; counter holds the sum of its alignment counts.
            Dictionary<string, int> chunk = new Dictionary<string, int>();

            int counter = 0;
            // Genes are placed in dictionary enumeration order, not sorted. A gene is never split
            // across chunks, so a single gene whose count reaches maxAlignmentsPerChunk still gets
            // a chunk of its own that goes over the limit.
            foreach( KeyValuePair<string, int> allAlignMember in allAlignments )
            {
                // The limit is exclusive: a chunk is closed as soon as adding this gene would
                // bring its total to maxAlignmentsPerChunk or more. Example with max 10 and counts
                // 4, 5, 3: 4 and 5 give 9 in the first chunk; adding 3 would make 12, so the first
                // chunk is stored and 3 starts the second.
                if( ( counter + allAlignMember.Value ) >= maxAlignmentsPerChunk )
                {
                    // Store the current chunk
                    if( chunk.Count > 0 )
                    { 
                        // The current chunk is empty only when the very first gene already reaches
                        // the limit, so no empty dictionary is ever stored.
                        fileChunkCollection.Add( chunk );
                    }

                    // If the trouble is past the next chunk could in principle go directly up to the maximal set size.
                    // This could be achieved by including the other genes in next chunk. However, the simple rule used
                    // below yields almost the maximal balance. It omits carrying other sequences to the next chunk.

                    // Prepare the next chunk
                    chunk = new Dictionary<string, int>();
                    // The gene that triggered the split opens the new chunk, and counter restarts
                    // from its count instead of from zero.
                    chunk.Add( allAlignMember.Key, allAlignMember.Value );
                    counter = allAlignMember.Value;
                } 
                else
                { 
                    // This repeats the negated outer test, so the else branch below cannot be
                    // reached.
                    if( ( counter + allAlignMember.Value ) <  maxAlignmentsPerChunk )
                    {
                        chunk.Add( allAlignMember.Key, allAlignMember.Value );
                        counter = counter + allAlignMember.Value;
                    }
                    else
                    {
                        throw new Exception( "Shit this is fucking impossible" );
                    }
                }
            }

            // Store the last chunk
            if( chunk.Count > 0 )
            { 
                // The last, partly filled chunk is stored only if it is not empty. With no
                // alignments at all the result is an empty list.
                fileChunkCollection.Add( chunk );
            }

            // Each alignment count is in exactly one chunk, so the chunk totals together equal the
            // number of alignments read.
            return fileChunkCollection;
        }

        /// <summary>
        /// Given a set of PGA-files this method retrieves the NU-sequences having at least a single PGA-alighnmnet 
        /// with a reference gene in the gene-alignment count collection. Usually the gene-alignment count collection
        /// will result from the <see cref="GetAlignmentChunks"/> method.
        /// </summary>
        /// <param name="files">A string array containing paths to the PGA-files from which the NU-sequences should
        /// be retrieved.</param>
        /// <param name="chunk">A gene-alignment count collection</param>
        /// <returns>A list of NU-sequences ready to be processed by the PanCom model.</returns>
        public static List<IPairwiseNucleotideSequenceAlignmentContainer> GetNucleotideSequences( 
            string[] files,
            Dictionary<string, int> chunk)
        {
            // The total alignment count of the chunk is the number of containers this method
            // expects to collect. Reading stops early once that many have been found.
            int requiredAlignments = 0;
            foreach( KeyValuePair<string, int> geneAlignPair in chunk )
            {
                requiredAlignments = requiredAlignments + geneAlignPair.Value;
            }

            List<IPairwiseNucleotideSequenceAlignmentContainer> requiredAlignments_NUs =
                new List<IPairwiseNucleotideSequenceAlignmentContainer>();
			// Every file is scanned in full with the same batch reader, because the chunk records
			// only gene IDs and counts, not which file holds them.
			foreach( string file in files )
            {
                StreamReader seqReader = new StreamReader( file, System.Text.Encoding.ASCII );
                PairwiseSequenceAlignmentReader reader = new PairwiseSequenceAlignmentReader( seqReader, 1000 );

                List<IPairwiseAlignmentContainer> aln_conts = new List<IPairwiseAlignmentContainer>();
                while( ( aln_conts = reader.ReadAlignments() ).Count > 0 )
                {
                    foreach( IPairwiseAlignmentContainer cont in aln_conts )
                    {
                        // The cast runs before the gene filter and is unconditional, so every
                        // alignment in these files has to be a nucleotide container; any other
                        // type throws InvalidCastException, even for genes outside the chunk.
                        IPairwiseNucleotideSequenceAlignmentContainer aln_cont = ( IPairwiseNucleotideSequenceAlignmentContainer )cont;
								
						// Keeps every alignment of a gene in the chunk. The files must be the ones
						// counted by GetAlignmentChunks; otherwise the expected total from the
						// chunk will not match.
						if( true == chunk.ContainsKey( cont.DatabaseParent ) )
                        {
                            requiredAlignments_NUs.Add( aln_cont );
                        }
                    }

                    // The check runs once per batch, not per alignment. It is an exact equality,
                    // so if more alignments match than the chunk counted, the early exit is
                    // skipped and the remaining files are all read.
                    if( requiredAlignments_NUs.Count == requiredAlignments )
                    {
                        seqReader.Close();
                        // This early return skips any files not yet opened. That is correct only
                        // because the chunk counts were taken over the same file set.
                        return requiredAlignments_NUs;
                    }
                    aln_conts.Clear();

                } // Until no more alignments to read
                seqReader.Close();
            }

            // Reached when fewer alignments than expected were found; the partial list is returned
            // without any error.
            return requiredAlignments_NUs;
        }

        /// <summary>
        /// Given a set of given quality scores for NU-sequences azs in Fasta format (with extended IDs), and a set of
        /// SNPs based on the sequences, the <see cref="RetrieveSequenceQuality"/> returns a subset collection of the SNPs, namely
        /// all the SNPs for which the NU-sequences inculding the SNPs have an actual quality score. To this end the quality
        /// files must contain the query and database sequences to which the SNPs relate.
        /// </summary>
        /// <param name="snps">The SNP collection from which some should be retrieved.</param>
        /// <param name="qualityFiles">The quality files in Fasta format. The NU-sequences must be included in these files.</param>
        /// <param name="qualityAssessement">I/O with respect to which Pred_rel method is used for scoring the quality of NU-Seqeunces.</param>
        /// <returns>A subset collection of the SNPs, namely all the SNPs for which the NU-sequences inculding the SNPs have
        /// an actual quality score.</returns>
        public static List<SNP> RetrieveSequenceQuality( List<SNP> snps, string[] qualityFiles, 
            ISNPSequenceQualityAssessment qualityAssessement )
        {
            // Each SNP whose query name matches a quality sequence is updated in place, with its
            // quality scores written onto it, and then added here.
            List<SNP> resultSNPs = new List<SNP>();
            // Groups the SNPs by query sequence name, so each quality record is matched with one
            // dictionary lookup instead of a scan over all SNPs.
            Dictionary<string, List<SNP>> dicSNPs = SNPUtility.GetSNPDictionary_QueryName(snps);

            for( int i = 0; i < qualityFiles.Length; i++ )
            {
                // Disposed at the end of each pass.
                using StreamReader srQual = new StreamReader( qualityFiles[ i ], 
                    ASCIIEncoding.ASCII );
                // Reads quality sequences in batches of up to 5000; an empty batch marks the end
                // of the file.
                QualityFileReader qfReader = new QualityFileReader( srQual, 5000 );
               
                List<QualitySequence> queryQualities;
                while( ( queryQualities = qfReader.GetSequences() ).Count > 0 )
                {
                    foreach( QualitySequence querry in queryQualities )
                    {
                        // The match is on exact name equality, so quality IDs must be identical to
                        // the sequence IDs used when the SNPs were built.
                        if( dicSNPs.ContainsKey( querry.Name ) )
                        {
                            List<SNP> SNPs = dicSNPs[ querry.Name ];

                            foreach( SNP snp in SNPs )
                            {
                                // Both scores are computed by the supplied assessment strategy,
                                // using the quality record of the sequence that contains the SNP.
                                snp.SequenceQualityAtSite = 
                                    qualityAssessement.GetQualityAtSite( snp, querry );

                                snp.SequenceQualityInNeighborhood = 
                                    qualityAssessement.GetQualityAtNeighborhood( snp, querry );

                                // If the same name occurs in more than one quality record or file,
                                // its SNPs are scored again and added a second time, which raises
                                // the count checked below.
                                resultSNPs.Add( snp );
                            }
                        }
                    }
                }
                // Here queryQualities is the empty list from the last read, so this clear has no
                // effect.
                queryQualities.Clear();
            }

            // This compares counts only. Every SNP must have received quality scores exactly once,
            // or an exception is thrown; partial matches are never returned, even though SNPs that
            // were matched have already been changed.
            if( snps.Count != resultSNPs.Count )
            {
                throw new InvalidDataException( string.Format( "Could not find quality files for all SNPs; Make sure"
                    + " that the quality IDs are identical as the nucleotide sequence IDs; SNPs"
                    + " identified {0} quality scores assigned to {1}",
                    snps.Count, resultSNPs.Count) );
            }

            return resultSNPs;
        }


        /// <summary>
        /// Collections a list consisting of a subset of the input list. The range os DB-sites, query and valid
        /// SNPs determines the subset.
        /// </summary>
        /// <param name="loci">The collection to be filtred.</param>
        /// <param name="theFirst_n">The first number of tuples to be returned from the input collection.</param>
        /// <returns>A subset of the input list created according to the simple DB-site, query and valid SNP range rule.</returns>
        public static List<SNPSitePair> GetTheFirst_n_Loci( List<SNPSitePair> loci, int theFirst_n )
        {
            // Zero or a negative value asks for no loci, so an empty list is returned before the
            // input is examined.
            if( theFirst_n < 1 )
            {
                return new List<SNPSitePair>();
            }

            // A list with zero or one element is returned as the same object, not a copy, while
            // longer inputs produce a new list.
            if( loci.Count <= 1 )
            {
                return loci;
            }

            // The input is assumed to be sorted so that loci of the same gene (all.DatabaseParent)
            // are next to each other. The first theFirst_n of each run are kept, in input order.
            List<SNPSitePair> snp_cluster_subset = new List<SNPSitePair>();
            // The first locus always belongs to the first gene's run, so it is kept and the count
            // starts at 1.
            snp_cluster_subset.Add( loci[ 0 ] );

            int element_count = 1;
            for( int i = 1; i < loci.Count; i++ )
            {
                // The last kept element always comes from the current gene's run, so comparing
                // against it finds where the run changes.
                SNPSitePair prev_snp_cluster_subset =
                    snp_cluster_subset[ snp_cluster_subset.Count - 1 ];

                // A new gene starts a fresh run, and its first locus is always kept. Non-adjacent
                // loci of one gene count as separate runs, each with its own limit.
                if( loci[ i ].all.DatabaseParent
                       != prev_snp_cluster_subset.all.DatabaseParent )
                {
                    snp_cluster_subset.Add( loci[ i ] );
                    element_count = 1;
                }
                else
                {
                    // Example with theFirst_n = 2 and genes A, A, A, B: the result is A, A, B.
                    if( element_count < theFirst_n )
                    {
                        snp_cluster_subset.Add( loci[ i ] );
                        element_count++;
                    }
                }
            }

            return snp_cluster_subset;
        }


        /// <summary>
        /// Class defining a comparer to be used for sorting SibblingSNPPair instances based on the subset
        /// frequency in descending order.
        /// </summary>
        public class SortSibblingSNPPairs_Frequency : IComparer<SibblingSNPPair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SibblingSNPPair instances based on the subset frequency.
            /// </summary>
            /// <param name="ss1">The first instance of the object to be compared.</param>
            /// <param name="ss2">The second instance of the object to be compared.</param>
            /// <returns>
            /// +1 if the subset frequency of ss1 is less than the subset frequency of ss2
            /// 0  if the subset frequency of ss1 is equal to the subset frequency of ss2
            /// -1 otherwise
            /// </returns>
            int IComparer<SibblingSNPPair>.Compare( SibblingSNPPair ss1, SibblingSNPPair ss2 )
            {
                // The order is reversed so that the larger subset valid SNP count sorts first.
                // Equal counts return 0, and List.Sort does not keep the input order of equal
                // items.
                if( ss1.subset.Count_SNPs_Valid < ss2.subset.Count_SNPs_Valid )
                {
                    return 1;
                }
                if( ss1.subset.Count_SNPs_Valid > ss2.subset.Count_SNPs_Valid )
                {
                    return -1;
                }
                return 0;
            }
        };

        /// <summary>
        /// Tuples containing SibblingSNPs statistics for respectively the overall data set and
        /// a subset of the overall data set defined by a rule. 
        /// </summary>
        public class SibblingSNPPair
        {
            /// <summary>
            /// SibblingSNPs statistics for the overall data set.
            /// </summary>
            public SibblingSNPs all;

            /// <summary>
            /// SibblingSNPs statistics for a subset of the overall data set.
            /// The subset is created according to a rule.
            /// </summary>
            public SibblingSNPs subset;
        }



        // *****************************************************
        //                Sibbling SNP formatters               
        // *****************************************************


        /// <summary>
        /// Class defines SibblingSNP formater attributing the overall data set. The class inherits
        /// from the <see cref="ISibblingSNPFormater"/> interface. The SibblingSNP set does not
        /// form part of any subset determined by a rule. The class defines formating rules for 
        /// gene-SNP counts.
        /// </summary>
        public class SibblingSNPFormater_All : ISibblingSNPFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the <see cref="SibblingSNPFormater_All"/> class defining the overall data set.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SibblingSNP elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SibblingSNP set.</param>
            public SibblingSNPFormater_All( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
            }

            /// <summary>
            /// Given a SibblingSNP set this method returns a string according to the formating rules
            /// defined by the SibblingSNPFormater_All.
            /// </summary>
            /// <param name="ss">The SibblingSNP set to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules
            /// defined by the SibblingSNPFormater_All.</returns>
            public string GetFormated( SibblingSNPs ss )
            {
                StringBuilder sResult = new StringBuilder();

                // Columns match GetHeader: gene ID, valid SNPs, tags having SNPs and SNP sites.
                // The separator goes between columns and, optionally, after the last one.
                sResult.Append( ss.DatabaseParent + separatingString);
                sResult.Append( ss.Count_SNPs_Valid + separatingString );
                sResult.Append( ss.Count_TagsHavingSNPs + separatingString );
                sResult.Append( ss.Count_SNPSites );
                if( endSeparation == true )
                {
                    sResult.Append( separatingString );
                }

                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SibblingSNP header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SibblingSNP header used for indentifying the elements
            /// of a SibblingSNP string.
            /// </summary>
            /// <returns>Returns the SibblingSNP header corresponding to the SibblingSNP string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                // The header must keep the same column order and trailing-separator rule as
                // GetFormated, so that rows line up with it.
                return string.Format( "gene_ID{0}count_SNPs_all{0}count_tags_having_a_SNP_all{0}count_SNP_sites_all{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SibblingSNP formater attributing a subset defined by a rule.
        /// The class inherits from the <see cref="ISibblingSNPFormater"/> interface. The SibblingSNP set 
        /// forms part of a subset determined by a rule. The class defines formating rules for some SibblingSNP
        /// element statistics.
        /// </summary>
        public class SibblingSNPFormater_Subset : ISibblingSNPFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the SibblingSNPFormater_Subset class defining a subset
            /// determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating 
            /// SibblingSNP elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the
            /// SibblingSNP set.</param>
            public SibblingSNPFormater_Subset( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
            }
            
            /// <summary>
            /// Given a SibblingSNP set this method returns a string according to the formating rules
            /// defined by the SibblingSNPFormater_Subset.
            /// </summary>
            /// <param name="ss">The SibblingSNP set to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules
            ///  defined by the SibblingSNPFormater_Subset.</returns>
            public string GetFormated( SibblingSNPs ss )
            {
                StringBuilder sResult = new StringBuilder();

                // Columns are valid SNPs, tags having SNPs, SNP sites and the plus-plus share as a
                // percentage. Example: 3 plus-plus out of 4 valid gives "75.00".
                sResult.Append( ss.Count_SNPs_Valid + separatingString );
                sResult.Append( ss.Count_TagsHavingSNPs + separatingString );
                sResult.Append( ss.Count_SNPSites + separatingString );
                // The division is in double, so 0 valid SNPs gives NaN or Infinity text instead of
                // throwing. "{0:f}" prints two decimals in the current culture, which may use a
                // comma as the decimal mark.
                sResult.Append( string.Format( "{0:f}", ( 100 * ( ss.Count_PlusPlus / 
                    (double) ss.Count_SNPs_Valid ) ) ) );
                // As in GetHeader, a separator follows the last column only with endSeparation.
                if( endSeparation == true )
                {
                    sResult.Append( separatingString );
                }

                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SibblingSNP header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SibblingSNP header used for indentifying the elements
            /// of a SibblingSNP string.
            /// </summary>
            /// <returns>Returns the SibblingSNP header corresponding to the SibblingSNP string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                return string.Format( "count_SNPs_subset{0}count_tags_having_a_SNP_subset{0}count_SNP_sites_subset{0}sense_percent{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };




        // *****************************************************
        //              Sibbling Tag formatters                 
        // *****************************************************


        /// <summary>
        /// Class defines SibblingTag formater attributing the overall data set. The class inherits
        /// from the <see cref="ISibblingTagFormater"/> interface. The SibblingTag set does not
        /// form part of any subset determined by a rule. The class defines formating rules for 
        /// gene-tag counts.
        /// </summary>
        public class SibblingTagFormater_Main : ISibblingTagFormater
        {
            private string separatingString;
            private bool endSeparater;

            /// <summary>
            /// constructor of the <see cref="SibblingTagFormater_Main"/> class defining the overall data set.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SibblingTag elements.</param>
            /// <param name="endSepartion">Indicates if a separating string should be included in the end of the SibblingTag set.</param>
            public SibblingTagFormater_Main( string separatingString, bool endSepartion )
            {
                this.separatingString = separatingString;
                this.endSeparater = endSepartion;
            }

            /// <summary>
            /// Given a SibblingTag set this method returns a string according to the formating rules
            /// defined by the SibblingTagFormater_Main.
            /// </summary>
            /// <param name="toFormat">The SibblingTag set to be formatted into a string.</param>
            /// <returns>A string for the SibblingTag according to the formating rules
            /// defined by the SibblingTagFormater_Main.</returns>
            public string GetFormated( SibblingTags toFormat )
            {
                StringBuilder sResult = new StringBuilder( "" );

                // The gene name column comes first, so the subset formatter's columns can be
                // appended after it to form one row.
                sResult.Append( toFormat.DatabaseParent + separatingString );
                sResult.Append( toFormat.Count_Tags );
                if( true == endSeparater )
                {
                    sResult.Append( separatingString );
                }
                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SibblingTag header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SibblingTag header used for indentifying the elements
            /// of a SibblingTag string.
            /// </summary>
            /// <returns>Returns the SibblingTag header corresponding to the SibblingTag string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                return string.Format( "gene_name{0}tag_count_all{1}",
                    separatingString, ( endSeparater == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SibblingTag formater attributing a subset defined by a rule.
        /// The class inherits from the <see cref="ISibblingTagFormater"/> interface. The SibblingTag set 
        /// forms part of a subset determined by a rule. The class defines formating rules for some SibblingTag
        /// element statistics.
        /// </summary>
        public class SibblingTagFormater_Subset : ISibblingTagFormater
        {
            private string separatingString;
            private int longGapLength;

            /// <summary>
            /// constructor of the SibblingTagFormater_Subset class defining a subset
            /// determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating 
            /// SibblingTag elements.</param>
            /// <param name="longGapLength">Defines the minimum long gap length for reporting
            /// long gaps.</param>
            public SibblingTagFormater_Subset( string separatingString, int longGapLength )
            {
                this.separatingString = separatingString;
                this.longGapLength = longGapLength;
            }

            /// <summary>
            /// Given a SibblingTag set this method returns a string according to the formating rules
            /// defined by the SibblingTagFormater_Subset.
            /// </summary>
            /// <param name="toFormat">The SibblingTag set to be formatted into a string.</param>
            /// <returns>A string for the SibblingTag according to the formating rules
            ///  defined by the SibblingTagFormater_Subset.</returns>
            public string GetFormated( SibblingTags toFormat )
            {
                // There is no endSeparation option here, so rows never end with a separator.
                StringBuilder sResult = new StringBuilder( "" );

                sResult.Append( toFormat.Count_Tags + separatingString  );
                sResult.Append( string.Format( "{0:f}", toFormat.TagsSense_Percent )+ separatingString );
                sResult.Append( string.Format( "{0:f}", toFormat.FractionOfTranscriptome_Promile ) + separatingString  );
                // The three long-gap columns are computed with the same minimum length,
                // longGapLength, that was given to the constructor.
                sResult.Append( toFormat.Count_LongGaps( longGapLength ) + separatingString );
                sResult.Append( toFormat.Count_LongGapsQuery( longGapLength ) + separatingString );
                sResult.Append( toFormat.Count_LongGapsDatabase( longGapLength ) );
                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SibblingTag header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SibblingTag header used for indentifying the elements
            /// of a SibblingTag string.
            /// </summary>
            /// <returns>Returns the SibblingTag header corresponding to the SibblingTag string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                // The order must match GetFormated: tag count, sense percent, per-mille
                // expression, long gaps in total, in the tag and in the gene.
                return string.Format( "tag_count_subset{0}tags_sense_percent{0}relative_expression_promille{0}long_gaps{0}long_gaps_in_tag{0}long_gaps_in_gene",
                    separatingString );
            }
        }


        // *****************************************************
        //                SNP site formatters                   
        // *****************************************************


        /// <summary>
        /// Class defines SNP site formater attributing the overall data set. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set does not
        /// form part of any subset determined by a rule. The class defines formating rules for 
        /// gene-SNP site locus.
        /// </summary>
        public class SNPSiteFormater_All_GeneID_Position : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the <see cref="SNPSiteFormater_All_GeneID_Position"/> class defining the overall data set.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_All_GeneID_Position( string separatingString, bool endSeparation )
            {
                this.separatingString  = separatingString;
                this.endSeparation = endSeparation;
            }

            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_All_GeneID_Position class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_All_GeneID_Position class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sResult = new StringBuilder( "" );

                // Columns are gene ID and SNP site ID. The header names the second one "SNP site".
                sResult.Append( ss.DatabaseParent + separatingString );
                sResult.Append( ss.SiteID_Database );
                if( endSeparation == true )
                {
                    sResult.Append( separatingString );
                }

                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                return string.Format( "gene_ID{0}SNP site{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SNP site formater attributing the overall data set. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set does not
        /// form part of any subset determined by a rule. The class defines formating rules for some
        /// SNP site locus statistics.
        /// </summary>
        public class SNPSiteFormater_All_GeneID_Position_Tags_Valid_SNPs_Alleles : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the <see cref="SNPSiteFormater_All_GeneID_Position_Tags_Valid_SNPs_Alleles"/> class defining the overall data set.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_All_GeneID_Position_Tags_Valid_SNPs_Alleles( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
            }
            
            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_All_GeneID_Position_Tags_Valid_SNPs_Alleles class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_All_GeneID_Position_Tags_Valid_SNPs_Alleles class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sResult = new StringBuilder();

                sResult.Append( ss.DatabaseParent + separatingString );
                sResult.Append( ss.SiteID_Database + separatingString );
                // Columns follow the header: gene, site, tags per site (valid plus invalid count),
                // valid percentage, valid count and allele count.
                sResult.Append( ss.Count_ValidAndInvalid + separatingString );
                sResult.Append( string.Format( "{0:f}", ss.PercentValidSNPs ) + separatingString );
                sResult.Append( ss.Count_Valid + separatingString );
                sResult.Append( ss.Count_Alleles );
                if( endSeparation == true )
                {
                    sResult.Append( separatingString );
                }

                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                return string.Format( "gene_ID{0}SNP site{0}count_tags_per_site{0}valid_SNPs_percent{0}count_SNPs_all{0}count_alleles_all{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SNP site formater attributing the overall data set. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set does not
        /// form part of any subset determined by a rule. The class defines formating rules for some
        /// SNP site locus statistics.
        /// </summary>
        public class SNPSiteFormater_All_GeneID_Position_SNPs_Alleles : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the <see cref="SNPSiteFormater_All_GeneID_Position_SNPs_Alleles"/> class, defining the overall data set.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_All_GeneID_Position_SNPs_Alleles( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
            }

            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_All_GeneID_Position_SNPs_Alleles class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_All_GeneID_Position_SNPs_Alleles class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sResult = new StringBuilder();

                sResult.Append( ss.DatabaseParent + separatingString );
                sResult.Append( ss.SiteID_Database + separatingString );
                // Columns follow the header: gene, site, valid SNPs and alleles. The header calls
                // the site column "position".
                sResult.Append( ss.Count_Valid + separatingString );
                sResult.Append( ss.Count_Alleles );
                if( endSeparation == true )
                {
                    sResult.Append( separatingString );
                }

                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                return string.Format( "gene_ID{0}position{0}count_SNPs_all{0}count_alleles_all{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SNP site formater attributing a subset defined by a rule. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set forms part of the subset
        /// determined by a rule. The class defines formating rules for some SNP site locus elements.
        /// </summary>
        public class SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter class, defining a subset
            /// determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter( string separatingString, bool endSeparation )
            {
                this.separatingString  = separatingString;
                this.endSeparation = endSeparation;
            }

            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_Subset_SNPs_Alleles_GeneCharacter class.</returns>
            public string GetFormated( SNPSite ss )
            {
                
                StringBuilder sResult  = new StringBuilder( "" );
                
                // Columns follow GetHeader: valid SNPs and alleles of the subset, then the gene's
                // character at the site.
                sResult.Append( ss.Count_Valid + separatingString );
                sResult.Append( ss.Count_Alleles + separatingString );
                sResult.Append( ss.DatabaseCharacter );

                if( endSeparation == true )
                {
                    sResult.Append( separatingString );
                }

                return sResult.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the <see cref="GetFormated"/> method.</returns>
            public string GetHeader()
            {
                return string.Format( "count_SNPs_subset{0}count_alleles_subset{0}gene_allele_character{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SNP site formater attributing allele infomration. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set attributes a subset defined
        /// by a rule. The class defines formating rules for some SNP site locus elements.
        /// </summary>
        public class SNPSiteFormater_AlleleInfo : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the SNPSiteFormater_AlleleInfo class, defining a subset determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_AlleleInfo( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
            }

            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_AlleleInfo class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_AlleleInfo class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sResult = new StringBuilder( "" );
                // The database character opens the row and, if it is itself an allele, is listed
                // again first together with its count, so the reference allele always comes before
                // the others.
                sResult.Append( ss.DatabaseCharacter + separatingString );

                if( ss.Alleles.ContainsKey( ss.DatabaseCharacter ) == true )
                {
                    // Each allele is written as a character followed by its count. Example with
                    // separator "\t", database 'A' with 5 SNPs and 'G' with 2: "A\tA\t5\tG\t2\t".
                    sResult.Append( ss.DatabaseCharacter + separatingString +
                        ss.Alleles[ ss.DatabaseCharacter ].Count.ToString() + separatingString );
                }

                // Other alleles follow in the Alleles dictionary's enumeration order; the database
                // character is skipped because it was already written.
                foreach( KeyValuePair<char, List<SNP>> character2LocusSNPs in ss.Alleles )
                {
                    if( character2LocusSNPs.Key != ss.DatabaseCharacter )
                    {
                        sResult.Append( character2LocusSNPs.Key.ToString() + separatingString +
                            character2LocusSNPs.Value.Count.ToString() + separatingString );
                    }
                }

                string formattedString = sResult.ToString();
                // Every piece above ends with a separator, so the trailing one is cut off here;
                // this assumes the string is at least one separator long, and the leading database
                // character makes sure of that.
                if( endSeparation == false )
                {
                    return formattedString.Substring( 0, formattedString.Length - separatingString.Length );
                }
                return formattedString;
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the GetFormated method.</returns>
            public string GetHeader()
            {
                return string.Format( "allele_character{0}count_allele{0}for_each_allele{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        };

        /// <summary>
        /// Class defines SNP site formater attributing a subset defined by a rule. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set forms part of the subset
        /// determined by a rule. The class defines formating rules for some SNP site locus elements.
        /// </summary>
        public class SNPSiteFormater_Subset_Basic : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;

            /// <summary>
            /// constructor of the SNPSiteFormater_Subset_Basic class, defining a subset determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_Subset_Basic( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
            }
            
            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_Subset_Basic class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_Subset_Basic class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sb_format = new StringBuilder( "" );

                sb_format.Append( ss.Count_Valid + separatingString );
                sb_format.Append( ss.Count_Alleles + separatingString );
                sb_format.Append( ss.DatabaseCharacter );
                if( endSeparation == true )
                {
                    sb_format.Append( separatingString );
                }

                return sb_format.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the <see cref="GetFormated"/> method.</returns>
            public string GetHeader()
            {
                return string.Format( "count_SNPs_subset{0}count_alleles_subset{0}gene_allele_character{1}",
                    separatingString, ( endSeparation == true ) ? separatingString : "" );
            }
        }

        /// <summary>
        /// Class defines SNP site formater attributing a subset defined by a rule. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set forms part of the subset
        /// determined by a rule. The class defines formating rules for some SNP site locus elements.
        /// </summary>
        public class SNPSiteFormater_Subset_Intermediate : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;
            private SNPSiteFormater_AlleleInfo alleleFormater;

            /// <summary>
            /// constructor of the SNPSiteFormater_Subset_Intermediate class, defining a subset determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_Subset_Intermediate( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
                // Passes the same separator and end flag on, so the allele columns use the same
                // delimiters as this formatter's own columns.
                this.alleleFormater = new SNPSiteFormater_AlleleInfo( separatingString, endSeparation );
            }

            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_Subset_Intermediate class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_Subset_Intermediate class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sb_Format = new StringBuilder( "" );

                sb_Format.Append( ss.Count_Valid + separatingString );
                sb_Format.Append( ss.Count_Alleles + separatingString );
                // Sense percentage: plus-plus SNPs as a share of valid SNPs, times 100. Zero valid
                // SNPs gives NaN or Infinity text.
                sb_Format.Append( string.Format( "{0:F}",
                    ( 100.0d * ( ss.Count_PlusPlus / (double) ss.Count_Valid ) ) ) +
                    separatingString );
                // The allele columns come last and decide whether the row ends with a separator.
                sb_Format.Append( alleleFormater.GetFormated( ss ) );

                return sb_Format.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the <see cref="GetFormated"/> method.</returns>
            public string GetHeader()
            {
                // The allele header is appended after a fixed part. The "gene_allele_character"
                // column name overlaps with the allele header's first column, because the allele
                // formatter writes that character itself.
                return string.Format( "count_SNPs_subset{0}count_alleles_subset{0}sense_percent{0}gene_allele_character{0}{1}",
                    separatingString, alleleFormater.GetHeader() );
            }
        };

        /// <summary>
        /// Class defines SNP site formater attributing a subset defined by a rule. The class inherits
        /// from the <see cref="ISNPSiteFormater"/> interface. The SNP site set forms part of the subset
        /// determined by a rule. The class defines formating rules for some SNP site locus elements.
        /// </summary>
        public class SNPSiteFormater_Subset_Detailed : ISNPSiteFormater
        {
            private string separatingString;
            private bool endSeparation;
            private SNPSiteFormater_AlleleInfo alleleFormater;

            /// <summary>
            /// constructor of the SNPSiteFormater_Subset_Detailed class, defining a subset determined by a rule.
            /// </summary>
            /// <param name="separatingString">Indicates the set of characters to be used for separating SNP site locus elements.</param>
            /// <param name="endSeparation">Indicates if a separating string should be included in the end of the SNP locus element set.</param>
            public SNPSiteFormater_Subset_Detailed( string separatingString, bool endSeparation )
            {
                this.separatingString = separatingString;
                this.endSeparation = endSeparation;
                this.alleleFormater = new SNPSiteFormater_AlleleInfo( separatingString, endSeparation );
            }

            /// <summary>
            /// Given a SNP site locus this method returns a string according to the formating
            /// rules defined by the SNPSiteFormater_Subset_Detailed class.
            /// </summary>
            /// <param name="ss">The SNP site locus to be formatted into a string.</param>
            /// <returns>A string for the SibblingSNP according to the formating rules defined
            /// by the SNPSiteFormater_Subset_Detailed class.</returns>
            public string GetFormated( SNPSite ss )
            {
                StringBuilder sb_Format = new StringBuilder( "" );

                sb_Format.Append( ss.Count_Valid + separatingString );
                sb_Format.Append( ss.Count_Alleles + separatingString );
                // Columns: valid SNPs, alleles, PIC, sense percentage, transitions and
                // transversions, followed by the allele columns. This order must stay the same as
                // in GetHeader.
                sb_Format.Append( string.Format( "{0:f}", ss.PIC ) + separatingString );
                sb_Format.Append( string.Format( "{0:F}",
                    ( 100.0d * ( ss.Count_PlusPlus / (double) ss.Count_Valid ) ) ) +
                    separatingString );
                sb_Format.Append( ss.Count_Transitions + separatingString );
                sb_Format.Append( ss.Count_Transversions + separatingString );

                sb_Format.Append( alleleFormater.GetFormated( ss ) );

                return sb_Format.ToString();
            }

            /// <summary>
            /// This method returns the SNP locus site header suitable for the strings created by the
            /// <see cref="GetFormated"/> method. The SNP locus site header used for indentifying the elements
            /// of a SNP locus site string.
            /// </summary>
            /// <returns>Returns the SNP locus site header corresponding to the SNP locus site string returned
            /// from the <see cref="GetFormated"/> method.</returns>
            public string GetHeader()
            {
                return string.Format( "count_SNPs_subset{0}count_alleles_subset{0}PIC_subset{0}sense_percent{0}transitions{0}transversions{0}gene_allele_character{0}{1}",
                    separatingString, alleleFormater.GetHeader() );
            }
        };





        /// <summary>
        /// Tuples containing SibblingTags statistics for respectively the overall data set and
        /// a subset of the overall data set defined by a rule. 
        /// </summary>
        public class SibblingTagPair
        {
            /// <summary>
            /// SibblingTags statistics for the overall data set.
            /// </summary>
            public SibblingTags all;

            /// <summary>
            /// SibblingTags statistics for a subset of the overall data set.
            /// The subset is created according to a rule.
            /// </summary>
            public SibblingTags subset;
        }


        /// <summary>
        /// Class defining a comparer to be used for sorting SibblingTagPair instances based on the subset
        /// count in descending order.
        /// </summary>
        public class SortSibblingTagPair_Count : IComparer<SibblingTagPair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SibblingTagPair instances based on the subset count.
            /// </summary>
            /// <param name="pair1">The first instance of the object to be compared.</param>
            /// <param name="pair2">The second instance of the object to be compared.</param>
            /// <returns>
            /// +1 if count of pair1 subset is less than count of pair2 subset
            /// 0  if count of pair1 subset is equal to count of pair2 subset
            /// -1 otherwise
            /// </returns>
            int IComparer<SibblingTagPair>.Compare( SibblingTagPair pair1, SibblingTagPair pair2 )
            {
                // Descending by subset tag count. The comparison casts nothing and does no null
                // checks, so both pairs must have a subset.
                if( pair1.subset.Count_Tags < pair2.subset.Count_Tags )
                {
                    return 1;
                }
                if( pair1.subset.Count_Tags > pair2.subset.Count_Tags )
                {
                    return -1;
                }
                return 0;
            }
        };





        /// <summary>
        /// Tuples containing SNPSite statistics for respectively the overall data set and
        /// a subset of the overall data set defined by a rule. 
        /// </summary>
        public class SNPSitePair
        {
            /// <summary>
            /// SNPSite statistics for the overall data set.
            /// </summary>
            public SNPSite all;

            /// <summary>
            /// SNPSite statistics for a subset of the overall data set.
            /// The subset is created according to a rule.
            /// </summary>
            public SNPSite subset;
        }

        /// <summary>
        /// Class defining a comparer to be used for sorting SNPSitePair instances based on the database gene ID first and then the 
        /// subset SNP site base frequency in descending order.
        /// </summary>
        public class SortSNPSitePair_GeneID_Frequency : IComparer<SNPSitePair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SNPSitePair instances based on the the database gene ID first and then the 
            /// subset SNP site base frequency.
            /// </summary>
            /// <param name="sl1">The first instance of the object to be compared.</param>
            /// <param name="sl2">The second instance of the object to be compared.</param>
            /// <returns>
            /// The gene ID comparison result if the gene IDs of sl1 and sl2 differ. If the gene IDs
            /// are equal then +1 if the subset frequency of sl1 is less than the subset frequency of sl2,
            /// -1 if it is greater and 0 otherwise.
            /// </returns>
            int IComparer<SNPSitePair>.Compare( SNPSitePair sl1, SNPSitePair sl2 )
            {
                // Genes are ordered with culture-sensitive string.Compare; within one gene, a
                // higher subset valid count sorts first. The gene is taken from subset here, not
                // from all.
                int databaseGeneComparison = string.Compare( sl1.subset.DatabaseParent, sl2.subset.DatabaseParent );

                if( 0 == databaseGeneComparison )
                {
                    if( sl1.subset.Count_Valid < sl2.subset.Count_Valid)
                    {
                        return 1;
                    }
                    if( sl1.subset.Count_Valid > sl2.subset.Count_Valid )
                    {
                        return -1;
                    }
                    return 0;
                }
                return databaseGeneComparison;
            }
        };

        /// <summary>
        /// Class defining a comparer to be used for sorting SNPSitePair instances based on the database gene ID first and then the 
        /// all SNP site position in ascending order.
        /// </summary>
        public class SortSNPSitePair_GeneID_Position : IComparer<SNPSitePair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SNPSitePair instances based on the database gene ID first and then the all SNPSite position.
            /// </summary>
            /// <param name="sl1">The first instance of the object to be compared.</param>
            /// <param name="sl2">The second instance of the object to be compared.</param>
            /// <returns>
            /// If the database gene IDs differ the gene ID comparison result is returned. If the database IDs are equal
            /// then it checks for the all SNPSite positions.
            /// 
            /// The returned value is +1 if the position of sl1 greater than the position of sl2 and -1 if it is less.
            ///
            /// For equal positions the indel shift is compared in the same way, and 0 is returned if it is equal as well.
            /// </returns>
            int IComparer<SNPSitePair>.Compare( SNPSitePair sl1, SNPSitePair sl2 )
            {
                // Ascending by gene, then by database base position, then by indel shift, so that
                // inserted columns at one base sort after the base itself. Everything is read from
                // the all statistics.
                int databaseGeneComparison = string.Compare( sl1.all.DatabaseParent, sl2.all.DatabaseParent );

                if( 0 == databaseGeneComparison )
                {
                    if( sl1.all.SiteBase_Database > sl2.all.SiteBase_Database )
                    {
                        return 1;
                    }
                    if( sl1.all.SiteBase_Database < sl2.all.SiteBase_Database )
                    {
                        return -1;
                    }
                    if( sl1.all.SiteIndelShift_Database > sl2.all.SiteIndelShift_Database )
                    {
                        return 1;
                    }
                    if( sl1.all.SiteIndelShift_Database < sl2.all.SiteIndelShift_Database )
                    {
                        return -1;
                    }
                    return 0;
                }
                return databaseGeneComparison;
            }
        };

        /// <summary>
        /// Class defining a comparer to be used for sorting SNPSitePair instances basedon the database gene ID first and then the 
        /// PIC of the SNPs in the subset in descending order.
        /// </summary>
        public class SortSNPSitePair_GeneID_PIC : IComparer<SNPSitePair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SNPSitePair instances basedon the database gene ID first and then the subset SNP site base PIC.
            /// </summary>
            /// <param name="sl1">The first instance of the object to be compared.</param>
            /// <param name="sl2">The second instance of the object to be compared.</param>
            /// <returns>
            /// The gene ID comparison result if the gene IDs of sl1 and sl2 differ. If the gene IDs
            /// are equal then +1 if the subset PIC of sl1 is less than the subset PIC of sl2,
            /// -1 if it is greater and 0 otherwise.
            /// </returns>
            int IComparer<SNPSitePair>.Compare( SNPSitePair sl1, SNPSitePair sl2 )
            {
                // Descending by subset PIC within each gene. Comparisons with a NaN PIC are all
                // false and return 0, which can make the sort order inconsistent.
                int databaseGeneComparison = string.Compare( sl1.subset.DatabaseParent, sl2.subset.DatabaseParent );

                if( 0 == databaseGeneComparison )
                {
                    if( sl1.subset.PIC < sl2.subset.PIC )
                    {
                        return 1;
                    }
                    if( sl1.subset.PIC > sl2.subset.PIC )
                    {
                        return -1;
                    }
                    return 0;
                }
                return databaseGeneComparison;
            }
        };

        /// <summary>
        /// Class defining a comparer to be used for sorting SNPSitePair instances based on the subset
        /// SNP site base PIC in descending order.
        /// </summary>
        public class SortSNPSitePair_PIC : IComparer<SNPSitePair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SNPSitePair instances based on the subset SNP site base PIC.
            /// </summary>
            /// <param name="sl1">The first instance of the object to be compared.</param>
            /// <param name="sl2">The second instance of the object to be compared.</param>
            /// <returns>
            /// +1 if the subset PIC of sl1 is less than the subset PIC of sl2,
            /// -1 if it is greater and 0 otherwise.
            /// </returns>
            int IComparer<SNPSitePair>.Compare( SNPSitePair sl1, SNPSitePair sl2 )
            {
                // Descending by subset PIC across all genes, with no grouping by gene.
                if( sl1.subset.PIC < sl2.subset.PIC )
                {
                    return 1;
                }
                if( sl1.subset.PIC > sl2.subset.PIC )
                {
                    return -1;
                }
                return 0;
            }
        };

        /// <summary>
        /// Class defining a comparer to be used for sorting SNPSitePair instances based on the subset
        /// SNP site base frequency in descending order.
        /// </summary>
        public class SortSNPSite_Frequency : IComparer<SNPSitePair>
        {
            /// <summary>
            /// Comparing method implementing the <see cref="IComparer"/> interface intendet for
            /// sorting SNPSitePair instances based on the subset SNP site base frequency.
            /// </summary>
            /// <param name="s1">The first instance of the object to be compared.</param>
            /// <param name="s2">The second instance of the object to be compared.</param>
            /// <returns>
            /// +1 if the subset frequency of s1 is less than the subset frequency of s2,
            /// -1 if it is greater and 0 otherwise.
            /// </returns>
            int IComparer<SNPSitePair>.Compare( SNPSitePair s1, SNPSitePair s2 )
            {
                // Descending by subset valid SNP count across all genes.
                if( s1.subset.Count_Valid < s2.subset.Count_Valid )
                {
                    return 1;
                }
                if( s1.subset.Count_Valid > s2.subset.Count_Valid )
                {
                    return -1;
                }
                return 0;
            }
        };
    }
}
