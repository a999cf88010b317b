/*
 * Scans a pairwise alignment column by column and reports, as a half SNP, each column where the
 * database and query characters differ and both pass a DNA validator, with its position in both
 * parent sequences. The result is computed on the first GetSNPs call and cached. The parameterless
 * constructors leave the alignment unset, so GetSNPs works only on instances made by
 * NewSNPExtactor. The _Indel variant uses its own validator and also records how many consecutive
 * gap columns each position sits past.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bio.Alignment.Pairwise;
using Bio.Seq;

namespace Bio.SNP
{
    public class HalfSNPExtractor : ISNPExtractor
    {
        PairwiseNucleotideSequenceAlignment pw;
        List<SNP> snps;

        public HalfSNPExtractor()
        {
        }
        public HalfSNPExtractor(PairwiseNucleotideSequenceAlignment pw)
        {
            this.pw = pw;
        }
        public List<SNP> GetSNPs()
        {
            // Cached after the first scan, so later calls return the same list instance.
            if (snps == null)
            {
                ISequence iSeq1 = pw.Alignment.DatabaseSequence;
                ISequence iSeq2 = pw.Alignment.QuerySequence;
                var seqValidator = new DNASequenceValidator_ATCG();
                int db = -1, query = -1;
                List<SNP> toRet = new List<SNP>();
                for (int i = 0; i < iSeq1.Length; i++)
                {
                    // Counters start at -1 and advance only on non-gap characters, so each holds
                    // the offset of the last real base seen.
                    if (iSeq1[i] != '-') db++;
                    if (iSeq2[i] != '-') query++;

                    if (iSeq1[i] != iSeq2[i] && seqValidator.IsValid(iSeq1[i]) && seqValidator.IsValid(iSeq2[i]))
                    {
                        // Distance to the nearer alignment end in columns; it is 0 for the first
                        // and last column.
                        int distanceFromAlignmentEnd = Math.Min(i, iSeq1.Length - i - 1);
                        // Both indel offsets are fixed at 0 here, unlike in the _Indel variant.
                        SNP snp = new SNP(pw.DatabaseParent, pw.QueryParent, iSeq1[i], iSeq2[i], pw.StartDatabase + db, 0, pw.StartQuery + query, 0, pw.PlusPlusStrand, false, true, distanceFromAlignmentEnd);
                        toRet.Add(snp);
                    }
                }
                this.snps = toRet;
            }
            return snps;
        }

        public ISNPExtractor NewSNPExtactor(PairwiseNucleotideSequenceAlignment pw)
        {
            return new HalfSNPExtractor(pw);
        }

    }

    public class HalfSNPExtractor_Indel : ISNPExtractor
    {
        PairwiseNucleotideSequenceAlignment pw;
        List<SNP> snps;

        public HalfSNPExtractor_Indel()
        {
        }
        public HalfSNPExtractor_Indel(PairwiseNucleotideSequenceAlignment pw)
        {
            this.pw = pw;
        }
        public List<SNP> GetSNPs()
        {
            if (snps == null)
            {
                ISequence iSeq1 = pw.Alignment.DatabaseSequence;
                ISequence iSeq2 = pw.Alignment.QuerySequence;
                var seqValidator = new DNASequenceValidator_ATCGIndel();
                int db = -1, query = -1;
                // Each counts the consecutive gap columns since the last real base of its sequence
                // and resets on a base; for database AC--G against query ACTTG, column 3 gives db
                // 1, dbIndelAmmount 2 and query 3.
                int dbIndelAmmount = 0, queryIndelAmmount = 0;
                List<SNP> toRet = new List<SNP>();
                for (int i = 0; i < iSeq1.Length; i++)
                {
                    if (iSeq1[i] != '-')
                    {
                        db++;
                        dbIndelAmmount = 0;
                    }
                    else
                    {
                        dbIndelAmmount++;
                    }
                    if (iSeq2[i] != '-')
                    {
                        query++;
                        queryIndelAmmount = 0;
                    }
                    else
                    {
                        queryIndelAmmount++;
                    }

                    // A gap character differs from any base, so a gap column is reported whenever
                    // this validator accepts both characters.
                    if (iSeq1[i] != iSeq2[i] && seqValidator.IsValid(iSeq1[i]) && seqValidator.IsValid(iSeq2[i]))
                    {
                        int distanceFromAlignmentEnd = Math.Min(i, iSeq1.Length - i - 1);
                        SNP snp = new SNP(pw.DatabaseParent, pw.QueryParent, iSeq1[i], iSeq2[i], pw.StartDatabase + db, dbIndelAmmount, pw.StartQuery + query, queryIndelAmmount, pw.PlusPlusStrand, false, true, distanceFromAlignmentEnd);
                        toRet.Add(snp);
                    }
                }
                this.snps = toRet;
            }
            return snps;
        }

        public ISNPExtractor NewSNPExtactor(PairwiseNucleotideSequenceAlignment pw)
        {
            return new HalfSNPExtractor_Indel(pw);
        }

    }
}
