/*
 * Provides a Mann-Whitney U rank test between two value lists and Poisson tail probabilities built
 * on the Stat gamma helpers. MannWhitneyU pools and ranks both lists, averages tied ranks and
 * derives U. It then turns U into a one-sided p through a normal approximation, computing the
 * result lazily and caching it on first access of any result property.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bio.Stat
{
    /// <summary>
    /// Mann-Whitney U test.
    /// </summary>
    public class MannWhitneyU
    {
        private List<Double> basis; private List<Double> toTest;

        private int? positionOfToTest; private double? p;

        /// <summary>
        /// group tags the list a value came from, so ranks can be summed per list after the pooled
        /// sort.
        /// </summary>
        private class MannWhitneyRank { public double variable; public byte group; public double rank; }

        private class MannWhitneyRankSort : IComparer<MannWhitneyRank>
        {
            int IComparer<MannWhitneyRank>.Compare(MannWhitneyRank x, MannWhitneyRank y)
            {
                if (x.variable < y.variable) { return -1; }
                if (x.variable > y.variable) { return 1; }
                return 0;
            }
        }

        public MannWhitneyU(List<Double> basis, List<Double> toTest)
        {
            this.basis = basis;
            this.toTest = toTest;
        }

        /// <summary>
        /// Is 1 when the toTest values rank higher overall, -1 when they rank lower, and 0 when
        /// both U values are equal.
        /// </summary>
        public int PositionOfToTest { get { if (this.positionOfToTest == null) { this.Test(); } return (int)this.positionOfToTest; } }

        public double P_TwoSided { get { if (this.p == null) { this.Test(); } return 2 * (double)this.p; } }

        public double P_OneSided { get { if (this.p == null) { this.Test(); } return (double)this.p; } }

        private void Test()
        {
            List<MannWhitneyRank> ranks = new List<MannWhitneyRank>(this.basis.Count + this.toTest.Count);

            foreach (double value in this.basis)
            {
                MannWhitneyRank rank = new MannWhitneyRank();

                rank.variable = value;
                rank.group = 98;
                ranks.Add(rank);
            }

            foreach (double value in this.toTest)
            {
                MannWhitneyRank rank = new MannWhitneyRank();

                rank.variable = value;
                rank.group = 116;
                ranks.Add(rank);
            }

            // The sort orders by value only, so tied values from both lists end up adjacent for
            // the tie pass below.
            ranks.Sort(new MannWhitneyRankSort());

            for (int i = 0; i < ranks.Count; i++)
            {
                int r = i + 1;
                double tmp = r;
                int counter = 1;
                bool update = false;

                // For a run of equal values, this sums their consecutive ranks: sorted values 1,
                // 2, 2, 3 give tmp = 2 + 3 = 5 and counter 2, so both 2s receive rank 2.5.
                while (i < ranks.Count - 1 && ranks[i].variable == ranks[i + 1].variable)
                {
                    tmp = tmp + r + counter;
                    counter++;
                    i++;
                    update = true;
                }

                // Rewinds i to the start of the run so the loop below can assign the averaged rank
                // to each tied entry.
                i = r - 1;

                if (update)
                {
                    double rank = tmp / counter;

                    for (int j = i; i < counter + j; i++)
                    { ranks[i].rank = rank; }

                    // The assignment loop leaves i one past the run; stepping back offsets the
                    // outer loop's increment so the next value is not skipped.
                    i--;
                    continue;
                }
                else { ranks[i].rank = r; }
            }

            double ranks_basis = 0.0; double ranks_toTest = 0.0;

            foreach (MannWhitneyRank entry in ranks)
            {
                if (entry.group == 98) { ranks_basis += entry.rank; }
                else if (entry.group == 116) { ranks_toTest += entry.rank; }
                else { throw new ArgumentException(); }
            }

            double N = this.basis.Count + this.toTest.Count;

            // Checks the fact that all ranks together must sum to N(N+1)/2, and throws if they do
            // not.
            if ((ranks_basis + ranks_toTest) != (N * (N + 1)) / 2) { throw new InvalidOperationException(); }
            
            double Nb = this.basis.Count;
            double Ntest = this.toTest.Count;
            double Ub = ranks_basis - (Nb * (Nb + 1)) / 2;
            double Utest = ranks_toTest - (Ntest * (Ntest + 1)) / 2;

            if ((Ub + Utest) != (Nb * Ntest)) { throw new InvalidOperationException(); }

            double U;

            // The smaller U is used for the test statistic.
            if (Ub < Utest) { U = Ub; this.positionOfToTest = 1; }
            else if (Ub > Utest) { U = Utest; this.positionOfToTest = -1; }
            else { U = Ub; this.positionOfToTest = 0; }

            // E is the distance of U below its mean Nb·Ntest/2, and V is the standard deviation
            // under the null. For example, Nb = Ntest = 10 and U = 20 give E = 30, V = √175 ≈
            // 13.2, z ≈ 2.27.
            double E = (Nb * Ntest) / 2 - U;

            double V = Math.Sqrt((Nb * Ntest * (Nb + Ntest + 1)) / 12);

            double z = E / V;

            this.p = 1 - 1 * Stat.Normal(z);
        }
    }

    public class PoissonDistribution
    {
        private double lambda;

        public PoissonDistribution(double lambda)
        {
            this.lambda = lambda;
        }

        public double CumulativeProbability_Right(int k)
        {
            // A negative k or lambda returns 0 instead of calling the gamma helpers.
            if (k < 0 || this.lambda < 0) { return 0; }

            return Stat.igam(k + 1, this.lambda);
        }

        public double CumulativeProbability_Left(int k)
        {
            if (k < 0 || this.lambda < 0) { return 0; }

            return Stat.igamc(k + 1, this.lambda);
        }

        public double Probability(int k)
        {
            // For k = 0 the left term is 0, because CumulativeProbability_Left(-1) returns 0.
            return 1 - (this.CumulativeProbability_Right(k) + this.CumulativeProbability_Left(k - 1));
        }
    }
}
