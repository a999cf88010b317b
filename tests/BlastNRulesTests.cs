/*
 * Unit tests for the pieces under the BlastN search, each on a few hand-made sequences whose
 * coordinates, scores and kept hits are worked out by hand. The tests that score alignments share
 * one matrix. The Hit helper builds hits with chosen positions and scores, so the post-processors,
 * polishers and aggregators get exact inputs. Coordinates throughout are 1-based and inclusive.
 */
using System.Collections.Generic;
using Bio.Alignment;
using Bio.Alignment.Blast;
using Bio.Alignment.Pairwise;
using Bio.Alignment.Pairwise.Misc;
using Bio.Seq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules the BlastN search rests on: local alignment with affine gaps, the unambiguity
    /// score difference, the trimming of overlapping exons and the distance between exons.
    /// </summary>
    public class BlastNRulesTests
    {
        /// <summary>
        /// As the worked scores below show, a match adds 3, a mismatch costs 5, and a gap costs 11
        /// for its first base plus 1.5 for each further base.
        /// </summary>
        private static readonly SubstitutionMatrix matrix = SubstitutionMatrixFactory.GetNucleotideSequenceSubstitutionMatrix(3, 5, 11, 1.5f);

        /// <summary>
        /// The score is set directly rather than computed from the strings, so a test can hand the
        /// code under test whatever score it needs; the coordinates are passed as given.
        /// </summary>
        private static PairwiseNucleotideSequenceAlignment Hit(string database, string query, string databaseParent, int startDatabase, int startQuery, int endDatabase, int endQuery, float score)
        {
            PairwiseNucleotideSequenceAlignment hit = new PairwiseNucleotideSequenceAlignment(
                new PairwiseAlignment(new Sequence_String(database), new Sequence_String(query)), databaseParent, "tag", startDatabase, startQuery, endDatabase, endQuery);
            hit.Score = score;
            return hit;
        }

        [Fact]
        public void SmithWatermanGotohAlignsLocallyWithOneAffineGap()
        {
            string core = "ACGTTGCAAGCTTACGGATCCATGCAGTCAGGTACCTAGT";
            string query = "TTTTT" + core.Substring(0, 20) + core.Substring(23) + "TTTTT";

            // The ten G's around the database core and the five T's around the query never match
            // each other, so the best local alignment covers only the core; the query lacks core
            // bases 21-23.
            SmithWatermanGotoh sw = new SmithWatermanGotoh(new Sequence_String("GGGGGGGGGG" + core + "GGGGGGGGGG"), new Sequence_String(query), matrix);

            // 37 matches, one gap of three: 37 * 3 - (11 + 2 * 1.5).
            Assert.Equal(97f, sw.Score);
            // The core follows ten G's, so it spans database 11-50; the 37 kept query bases follow
            // five T's and span 6-42.
            Assert.Equal(new int[] { 11, 50, 6, 42 }, new int[] { sw.Start_Database, sw.End_Database, sw.Start_Query, sw.End_Query });
            Assert.Equal(core, sw.GetAlignment().DatabaseSequence.ToString());
            Assert.Contains("---", sw.GetAlignment().QuerySequence.ToString());
            // Dropping the gap characters gives back the query without its three deleted bases.
            Assert.Equal(core.Substring(0, 20) + core.Substring(23), sw.GetAlignment().QuerySequence.ToString().Replace("-", ""));
        }

        [Fact]
        public void HitsWithinTheUnambiguityScoreDifferenceAreAllKept()
        {
            List<PairwiseNucleotideSequenceAlignment> hits = new List<PairwiseNucleotideSequenceAlignment> {
                Hit("ACGT", "ACGT", "geneC", 1, 1, 4, 4, 80), Hit("ACGT", "ACGT", "geneA", 1, 1, 4, 4, 100), Hit("ACGT", "ACGT", "geneB", 1, 1, 4, 4, 91) };

            // With the 10 passed here, scores 100 and 91 lie within reach of the best and 80 does
            // not; the kept hits come out best first although the input order was 80, 100, 91.
            List<IPairwiseAlignmentContainer> kept = new BlastPostProcessorHighestScore(1, 10).GetAlignments(hits);

            Assert.Equal(new string[] { "geneA", "geneB" }, kept.ConvertAll(c => c.DatabaseParent));
        }

        [Fact]
        public void OverlapGoesToTheExonWhoseOverlapScoresBetter()
        {
            // Query 11-15 is on both exons; on the 5' one it holds two mismatches.
            PairwiseNucleotideSequenceAlignment exon5p = Hit("ACGTACGTACGTTTT", "ACGTACGTACGAATT", "gene", 101, 1, 115, 15, 25);
            // The 3' exon matches query 11-15 perfectly, scoring 5 * 3 = 15 there against -1 on
            // the 5' exon, so the 5' exon loses those five positions.
            PairwiseNucleotideSequenceAlignment exon3p = Hit("GAATTCCGGA", "GAATTCCGGA", "gene", 201, 11, 210, 20, 30);

            // The exons are passed 3' first; the result comes back in query order.
            List<PairwiseNucleotideSequenceAlignment> polished = new IntronBoundaryPolishing_KeepBestOverlap(matrix).GetPolishedAlignments(new List<PairwiseNucleotideSequenceAlignment> { exon3p, exon5p });

            Assert.Equal(2, polished.Count);
            // The 5' exon is cut to query 1-10 and to the matching database 101-110.
            Assert.Equal(new int[] { 101, 110, 1, 10 }, new int[] { polished[0].StartDatabase, polished[0].EndDatabase, polished[0].StartQuery, polished[0].EndQuery });
            Assert.Equal("ACGTACGTAC", polished[0].Alignment.QuerySequence.ToString());
            // The overlap scored 3 * 3 - 2 * 5 = -1 on the 5' exon.
            Assert.Equal(26f, polished[0].Score);
            // The exon that keeps the overlap is returned as the same object, untouched.
            Assert.Same(exon3p, polished[1]);
        }

        [Fact]
        public void ExonsFartherApartThanTheMaximumDistanceAreNotJoined()
        {
            PairwiseNucleotideSequenceAlignment exon1 = Hit("ACGTACGTAC", "ACGTACGTAC", "gene", 101, 1, 110, 10, 30);
            PairwiseNucleotideSequenceAlignment exon2 = Hit("TTGCATTGCA", "TTGCATTGCA", "gene", 701, 11, 710, 20, 30);

            // A null maximum distance joins the exons; 500 keeps them apart, because 590 database
            // bases (111-700) lie between them.
            List<IPairwiseAlignmentContainer> joined = new BlastPostProcessor_PartialAlignmentAggregator(1, matrix, null, 10).GetAlignments(new List<PairwiseNucleotideSequenceAlignment> { exon1, exon2 });
            List<IPairwiseAlignmentContainer> apart = new BlastPostProcessor_PartialAlignmentAggregator(1, matrix, 500, 10).GetAlignments(new List<PairwiseNucleotideSequenceAlignment> { exon1, exon2 });

            CompositePairwiseNucleotideSequenceAlignment composite = Assert.IsType<CompositePairwiseNucleotideSequenceAlignment>(Assert.Single(joined));
            // The composite score is the sum of its parts, 30 + 30, with nothing charged for the
            // distance between them.
            Assert.Equal(60f, composite.Score);
            Assert.Equal(new PairwiseNucleotideSequenceAlignment[] { exon1, exon2 }, composite.Alignments);
            Assert.Equal(2, apart.Count);
            Assert.All(apart, c => Assert.IsType<PairwiseNucleotideSequenceAlignment>(c));
        }

        [Fact]
        public void UngappedExtensionWalksBothWaysFromTheAnchor()
        {
            // The 14 bp match is flanked by mismatches; the anchor is its seventh base.
            string match = "CGTTGCATGCAGTC";
            // 15 and 15 are 8 flanking bases plus 7, the anchor's position on each sequence; every
            // flanking pair mismatches (A/T before the match, G/C after it).
            AnchoredUngappedExtension extension = new AnchoredUngappedExtension(new Sequence_String("AAAAAAAA" + match + "GGGG"),
                new Sequence_String("TTTTTTTT" + match + "CCCC"), matrix, 15, 15, 3);

            // The 5' walk stops after more than three steps without gain; the 3' walk still runs.
            Assert.Equal(new int[] { 9, 22, 9, 22 }, new int[] { extension.Start_Database, extension.End_Database, extension.Start_Query, extension.End_Query });
            // Only the 14 matches remain: 14 * 3 = 42.
            Assert.Equal(42f, extension.Score);
            Assert.Equal(match, extension.GetAlignment().DatabaseSequence.ToString());
            Assert.Equal(match, extension.GetAlignment().QuerySequence.ToString());
        }

        [Fact]
        public void SeedPairsAreSoughtPastCloseSeedsAndWithinOneSequence()
        {
            BlastSeed first = new BlastSeed(0, 100, 10);
            BlastSeed close = new BlastSeed(0, 105, 15);
            BlastSeed partner = new BlastSeed(0, 130, 40);
            BlastSeed nextSequence = new BlastSeed(1, 160, 70);

            // For every seed the second value minus the third is 90; the seeds go in reversed, and
            // the kept ones come back in ascending position order.
            List<BlastSeed> kept = new BlastSeedProcessor_Pairs(11).GetSeeds(new List<BlastSeed> { nextSequence, partner, close, first });

            // first pairs with partner although close lies nearer than a word; partner has no
            // partner on its own sequence.
            Assert.Equal(new BlastSeed[] { first, close }, kept);
        }

        [Fact]
        public void ExonsOverlappingOnTheDatabaseOnlyAreKeptAsTheyAre()
        {
            PairwiseNucleotideSequenceAlignment exon5p = Hit("ACGTACGTAC", "ACGTACGTAC", "gene", 101, 1, 110, 10, 30);
            // The exons overlap on database 106-110 but follow each other on the query (1-10, then
            // 11-20), so there is no query overlap to trim.
            PairwiseNucleotideSequenceAlignment exon3p = Hit("CGTACCATGG", "CGTACCATGG", "gene", 106, 11, 115, 20, 30);

            List<PairwiseNucleotideSequenceAlignment> polished = new IntronBoundaryPolishing_KeepBestOverlap(matrix).GetPolishedAlignments(new List<PairwiseNucleotideSequenceAlignment> { exon3p, exon5p });

            // Both come back in query order and unchanged.
            Assert.Equal(new PairwiseNucleotideSequenceAlignment[] { exon5p, exon3p }, polished);
        }
    }
}
