/*
 * Holds one aligned difference between a database and a query sequence: the two characters, each
 * side's parent name, and a site given as a base position plus an insertion shift, with optional
 * strand, validity and quality values. Sites can be set as integers or as "basis-shift" strings.
 * The private Get/Set helpers format and parse those strings, so string and integer properties
 * read the same stored numbers. Nullable fields stay null until a constructor or setter fills
 * them. The positional members expose the database basis as a one-position span, and
 * Transition/Transversion classify the character pair without regard to case.
 */
using System;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class SNP : ISNP, IPositionable, ILength
    {
        /// <summary>
        /// Aligned characters at the site; either one may be '-' for a gap.
        /// </summary>
        private char databaseChar;
        private char queryChar;
        private string databaseName;
        private string queryName;

        /// <summary>
        /// Null until a constructor taking a strand, or the PlusPlusStrand setter, assigns it; the
        /// getter throws while it is null.
        /// </summary>
        private bool? plusplusStrand = null;
        private bool isSNPAllele;
        private bool valid;

        /// <summary>
        /// Number of insertion columns past the basis position; the extractor uses 0 for the base
        /// column itself.
        /// </summary>
        private int siteIndelShift_database;
        private int siteIndelShift_query;
        private int siteBasis_database; // counters for the basis of the SNP shift
        private int siteBasis_query;    // counters for the basis of the SNP shift

        /// <summary>
        /// Null means the value was not supplied, as the six- and seven-argument constructors leave
        /// them.
        /// </summary>
        private int? distanceFromAlignmentEnd = null;
        private int? alignmentQualityToken = null;
        private int? sequenceQuality_queryPosition = null;
        private int? sequenceQuality_neighborhood = null;

        /// <summary>
        /// Arbitrary caller data that this class never reads.
        /// </summary>
        private object tag;

        /// <summary>
        /// No constructor assigns this; it is set only through ParentAlignment.
        /// </summary>
        private IPairwiseNucleotideSequenceAlignmentContainer parentAlignment;

        private string alleleID;

        /// <summary>
        /// Site IDs are two integers joined by '-', e.g. "120-2" gives basis 120 and shift 2. A
        /// string without '-' splits into one element and indexing the second throws, and
        /// non-numeric parts make Convert.ToInt32 throw.
        /// </summary>
        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    string siteID_database,
                    string siteID_query)
        {
            this.databaseName = databaseParent;
            this.queryName = queryParent;
            this.queryChar = queryCharacter;
            this.databaseChar = databaseCharacter;
            SetSiteIDDatabase(siteID_database);
            SetSiteIDQuery(siteID_query);
        }

        /// <summary>
        /// Adds the strand to the six-argument form so that PlusPlusStrand can be read without
        /// throwing.
        /// </summary>
        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    string siteID_database,
                    string siteID_query,
                    bool plusPlusStrand)
            : this(databaseParent, queryParent, databaseCharacter, queryCharacter, siteID_database, siteID_query)
        {
            this.plusplusStrand = plusPlusStrand;
        }

        /// <summary>
        /// Also sets the full-SNP and validity flags; the distance and quality values stay null.
        /// </summary>
        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    string siteID_database,
                    string siteID_query,
                    bool plusPlusStrand,
                    bool isFullSNP,
                    bool isValid)
            : this(databaseParent, queryParent, databaseCharacter, queryCharacter, siteID_database, siteID_query, plusPlusStrand)
        {
            this.isSNPAllele = isFullSNP;
            this.valid = isValid;
        }

        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    string siteID_database,
                    string siteID_query,
                    bool plusPlusStrand,
                    bool isFullSNP,
                    bool isValid,
                    int distanceFromAlignmentEnd)
            : this(databaseParent, queryParent, databaseCharacter, queryCharacter, siteID_database, siteID_query, plusPlusStrand)
        {
            this.isSNPAllele = isFullSNP;
            this.valid = isValid;
            this.distanceFromAlignmentEnd = distanceFromAlignmentEnd;
        }

        /// <summary>
        /// Takes the site as integers and sets every core field directly, with no string parsing;
        /// the quality values stay null.
        /// </summary>
        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    int siteBasis_database,
                    int siteIndelShift_database,
                    int siteBasis_query,
                    int siteIndelShift_Query,
                    bool plusPlusStrand,
                    bool isFullSNP,
                    bool isValid,
                    int distanceFromAlignmentEnd)
        {
            this.databaseName = databaseParent;
            this.queryName = queryParent;
            this.databaseChar = databaseCharacter;
            this.queryChar = queryCharacter;
            this.siteBasis_database = siteBasis_database;
            this.siteIndelShift_database = siteIndelShift_database;
            this.siteBasis_query = siteBasis_query;
            this.siteIndelShift_query = siteIndelShift_Query;
            this.isSNPAllele = isFullSNP;
            this.valid = isValid;
            this.plusplusStrand = plusPlusStrand;
            this.distanceFromAlignmentEnd = distanceFromAlignmentEnd;
        }

        /// <summary>
        /// String-ID form that also fills all three quality values.
        /// </summary>
        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    string siteID_database,
                    string siteID_query,
                    bool plusPlusStrand,
                    bool isFullSNP,
                    bool isValid,
                    int distanceFromAlignmentEnd,
                    int lowAlignmentQualityToken,
                    int sequenceQualitySite,
                    int sequenceQualityNeighborhood)
            : this(databaseParent, queryParent, databaseCharacter, queryCharacter, siteID_database, siteID_query, plusPlusStrand)
        {
            this.isSNPAllele = isFullSNP;
            this.valid = isValid;
            this.distanceFromAlignmentEnd = distanceFromAlignmentEnd;
            this.alignmentQualityToken = lowAlignmentQualityToken;
            this.sequenceQuality_queryPosition = sequenceQualitySite;
            this.sequenceQuality_neighborhood = sequenceQualityNeighborhood;
        }

        /// <summary>
        /// Integer-site form that chains to the twelve-argument constructor and then adds the
        /// quality values.
        /// </summary>
        public SNP(string databaseParent,
                    string queryParent,
                    char databaseCharacter,
                    char queryCharacter,
                    int siteBasis_database,
                    int siteIndelShift_database,
                    int siteBasis_query,
                    int siteIndelShift_Query,
                    bool plusPlusStrand,
                    bool isFullSNP,
                    bool isValid,
                    int distanceFromAlignmentEnd,
                    int lowAlignmentQualityToken,
                    int sequenceQualitySite,
                    int sequenceQualityNeighborhood)
            : this(databaseParent, queryParent, databaseCharacter, queryCharacter, siteBasis_database, siteIndelShift_database, siteBasis_query, siteIndelShift_Query, plusPlusStrand, isFullSNP, isValid, distanceFromAlignmentEnd)
        {
            this.alignmentQualityToken = lowAlignmentQualityToken;
            this.sequenceQuality_queryPosition = sequenceQualitySite;
            this.sequenceQuality_neighborhood = sequenceQualityNeighborhood;
        }

        #region IPositionable & ILength

        /// <summary>
        /// Reads and writes the database basis; setting null throws because value.Value is read.
        /// </summary>
        public int? Start
        {
            get { return this.SiteBasis_Database; }
            set { this.SiteBasis_Database = value.Value; }
        }

        /// <summary>
        /// Equals Start, which matches a Length of 1; the setter always throws.
        /// </summary>
        public int? End
        {
            get { return this.SiteBasis_Database; }
            set { throw new InvalidOperationException("It is not possible to set the end position of a SNP"); }
        }

        /// <summary>
        /// The getter is always false; setting false is ignored and setting true throws.
        /// </summary>
        public bool? IsRoot
        {
            get { return false; }
            set
            {
                if (value == true)
                {
                    throw new InvalidOperationException("A SNP cannot possible be the root, this value will therefore always be false");
                }
            }
        }

        /// <summary>
        /// Alias of DatabaseParent.
        /// </summary>
        public string ParentName
        {
            get { return DatabaseParent; }
            set { DatabaseParent = value; }
        }

        public object Tag
        {
            get { return this.tag; }
            set
            {
                this.tag = value;
            }
        }

        public int? SequenceQualityAtSite
        {
            get
            {
                return this.sequenceQuality_queryPosition;
            }
            set
            {
                this.sequenceQuality_queryPosition = value;
            }
        }

        public int? SequenceQualityInNeighborhood
        {
            get
            {
                return this.sequenceQuality_neighborhood;
            }
            set
            {
                this.sequenceQuality_neighborhood = value;
            }
        }

        /// <summary>
        /// A SNP spans exactly one position.
        /// </summary>
        public long Length
        {
            get
            {
                return 1;
            }
        }
        #endregion IPositionable & ILength


        #region ISNP implementation

        public string DatabaseParent
        {
            get
            {
                return databaseName;
            }
            set {
                databaseName = value;
            }
        }

        public char DatabaseChar
        {
            get
            {
                return databaseChar;
            }
        }

        public char QueryChar
        {
            get
            {
                return queryChar;
            }
        }

        /// <summary>
        /// Each read formats the stored basis and shift as "basis-shift"; each write parses the
        /// string and overwrites both numbers.
        /// </summary>
        public string SiteID_Database
        {
            get
            {
                return this.GetSiteIDDatabase();
            }
            set
            {
                this.SetSiteIDDatabase(value);
            }
        }

        public string SiteID_Query
        {
            get
            {
                return this.GetSiteIDQuery();
            }
            set
            {
                this.SetSiteIDQuery(value);
            }
        }

        /// <summary>
        /// No constructor sets this, so it stays null until assigned.
        /// </summary>
        public string AlleleID
        {
            get
            {
                return this.alleleID;
            }
            set
            {
                this.alleleID = value;
            }
        }

        public bool Transition
        {
            get
            {
                // Only A<->G and C<->T return true, in either direction; any other pair, including
                // one with a gap, falls through to false.
                switch (char.ToLower(databaseChar))
                {
                    case 'a':
                        {
                            if (char.ToLower(queryChar) == 'g')
                            {
                                return true;
                            }
                            break;
                        }
                    case 't':
                        {
                            if (char.ToLower(queryChar) == 'c')
                            {
                                return true;
                            }
                            break;
                        }
                    case 'g':
                        {
                            if (char.ToLower(queryChar) == 'a')
                            {
                                return true;
                            }
                            break;
                        }
                    case 'c':
                        {
                            if (char.ToLower(queryChar) == 't')
                            {
                                return true;
                            }
                            break;
                        }
                }
                return false;
            }
        }

        /// <summary>
        /// e.g. basis 120 and shift 0 give "120-0".
        /// </summary>
        private string GetSiteIDDatabase()
        {
            return string.Format("{0}-{1}", siteBasis_database, siteIndelShift_database);
        }

        /// <summary>
        /// Replaces both database numbers; the accepted format is described at the first
        /// constructor.
        /// </summary>
        private void SetSiteIDDatabase(string snpSiteID_database)
        {
            string[] splitResult = snpSiteID_database.Split('-');
            siteBasis_database = Convert.ToInt32(splitResult[0]);
            siteIndelShift_database = Convert.ToInt32(splitResult[1]);
        }

        private string GetSiteIDQuery()
        {
            return string.Format("{0}-{1}", siteBasis_query, siteIndelShift_query);
        }

        private void SetSiteIDQuery(string snpSiteID_query)
        {
            string[] splitResult = snpSiteID_query.Split('-');
            siteBasis_query = Convert.ToInt32(splitResult[0]);
            siteIndelShift_query = Convert.ToInt32(splitResult[1]);
        }


        public bool Transversion
        {
            get
            {
                // Identical characters are neither a transition nor a transversion. Like
                // Transition, this comparison ignores case.
                if (char.ToLower(this.databaseChar) == char.ToLower(this.queryChar))
                {
                    return false;
                }
                // Any other unequal pair counts as a transversion, including pairs with a gap or
                // another symbol: 'A' against '-' yields true.
                return !this.Transition;
            }
        }

        public string QueryParent
        {
            get
            {
                return queryName;
            }
            set
            {
                queryName = value;
            }
        }

        public IPairwiseNucleotideSequenceAlignmentContainer ParentAlignment 
        {
            get
            {
                return this.parentAlignment;
            }
            set
            {
                this.parentAlignment = value;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException if no strand was ever assigned, as after the
        /// six-argument constructor.
        /// </summary>
        public bool PlusPlusStrand
        {
            get
            {
                return this.plusplusStrand.Value;
            }
            set
            {
                this.plusplusStrand = value;
            }
        }

        /// <summary>
        /// Backed by isSNPAllele; the extractor sets it to true on every record it creates.
        /// </summary>
        public bool IsFullSNP
        {
            get
            {
                return this.isSNPAllele;
            }
            set
            {
                this.isSNPAllele = value;
            }
        }

        /// <summary>
        /// The extractor sets this from its character validator.
        /// </summary>
        public bool Valid
        {
            get
            {
                return valid;
            }
            set
            {
                valid = value;
            }
        }

        /// <summary>
        /// Number of columns to the nearer alignment end, as computed by the extractor.
        /// </summary>
        public int? DistanceFromAlignmentEnd
        {
            get
            {
                return this.distanceFromAlignmentEnd;
            }
            set
            {
                this.distanceFromAlignmentEnd = value;
            }
        }

        /// <summary>
        /// Holds a count of the kind the alignment quality assessments return; it is null until
        /// assigned.
        /// </summary>
        public int? AlignmentQualityTokens
        {
            get
            {
                return this.alignmentQualityToken;
            }
            set
            {
                this.alignmentQualityToken = value;
            }
        }

        /// <summary>
        /// Changing a shift or a basis also changes the string site ID, because that ID is built
        /// from these numbers on each read.
        /// </summary>
        public int SiteIndelShift_Database
        {
            get
            {
                return this.siteIndelShift_database;
            }
            set
            {
                this.siteIndelShift_database = value;
            }
        }

        public int SiteIndelShift_Query
        {
            get
            {
                return this.siteIndelShift_query;
            }
            set
            {
                this.siteIndelShift_query = value;
            }
        }

        /// <summary>
        /// Also backs Start and End.
        /// </summary>
        public int SiteBasis_Database
        {
            get
            {
                return this.siteBasis_database;
            }
            set
            {
                this.siteBasis_database = value;
            }
        }

        public int SiteBasis_Query
        {
            get
            {
                return this.siteBasis_query;
            }
            set
            {
                this.siteBasis_query = value;
            }
        }
        #endregion ISNP implementation
    }
}
