using System.Collections.Generic;
using System.Linq;

namespace SyntheticDataGenerator.Generators
{
    /// <summary>
    /// This class is a translation of UNIFORM from NUMERICAL RECIPES 
    /// </summary>
    public class UniformGenerator : IGenerator
    {
        #region protected data members
        /// <summary>
        /// Shuffle table. Each output is taken from a slot chosen by the previous output, which
        /// breaks up serial correlation.
        /// </summary>
        protected int[] iv = new int[NTAB];

        protected const int IA = 16807,
                    IM = 2147483647;

        /// <summary>
        /// Scales an int in 1..IM-1 to a double in (0, 1).
        /// </summary>
        protected const double AM = 1 / (double)IM;

        /// <summary>
        /// IM = IA*IQ + IR (16807*127773 + 2836). This lets the update below compute IA*idum mod IM
        /// without overflowing 32 bits.
        /// </summary>
        protected const int IQ = 127773,
                            IR = 2836,
                            MASK = 123459876,
                            NTAB = 32,
                            NDIV = (1 + (IM - 1) / NTAB);

        /// <summary>
        /// The upper cap, so Next never returns exactly 1.0.
        /// </summary>
        protected const double EPS = 1.2e-7,
                            RNMX = (1.0 - EPS);

        protected int idum, iy;                             

        #endregion

        #region constructors

        /// <summary>
        /// Instantiates a new instance of the UniformGenerator class using a random
        /// seed from the SeedGenerator.
        /// </summary>
        public UniformGenerator()
        {
            // With iy at 0, the first call to Next runs Initialize.
            iy = 0;

            idum = SeedGenerator.Next();
        }
        
        /// <summary>
        /// Instantiates a new instance of the UniformGenerator class using the
        /// specified seed.
        /// </summary>
        /// <param name="seed"></param>
        public UniformGenerator(int seed)
        {
            iy = 0;

            idum = seed;
        }
        #endregion

        #region protected methods

        /// <summary>
        /// Initializes this generator with a large prime integer.
        /// </summary>
        protected void Initialize()
        {
            // Expects a non-positive seed and uses its negation. A seed of 0 becomes 1, so the
            // state is never 0.
            if (-idum < 1)
                idum = 1;
            else
                idum = -idum;

            // 40 steps, of which only the last 32 are stored. The first 8 warm up the state.
            for (int j = (NTAB + 7); j >= 0; j--)
            {
                int k = idum / IQ;
                idum = IA * (idum - k * IQ) - IR * k;

                if (idum < 0)
                    idum += IM;

                if (j < NTAB)
                    iv[j] = idum;
            }

            iy = iv[0];
        }
        #endregion

        #region methods

        /// <summary>
        /// Calculates the next random value in the generated sequence.
        /// </summary>
        /// <returns>The next random value.</returns>
        public double Next()
        {
            // A seed of 0 or less reaches this point and triggers a full reinitialization from
            // that seed.
            if (idum <= 0 || iy == 0)
            {
                Initialize();
            }

            int k = idum / IQ;

            idum = IA * (idum - k * IQ) - IR * k;

            if (idum < 0)
                idum += IM;

            // NDIV maps iy in 1..IM-1 onto a slot from 0 to 31.
            int j = iy / NDIV;
            iy = iv[j];
            iv[j] = idum;

            double temp = iy * AM;

            if (temp > RNMX)
                temp = RNMX;

            return temp;
        }

        /// <summary>
        /// Creates an ordered subset of an ordered set.
        /// </summary>
        /// <param name="n">Number of items in the set.</param>
        /// <param name="k">Number of items in the subset.</param>
        /// <returns>The subset.</returns>
        public IEnumerable<int> ChooseRandomSubset(int n, int k)
        {
            // Tags each index with a random key and sorts by the key, which gives a random
            // permutation. The first k are taken and returned in ascending order.
            KeyValuePair<int, double>[] keyValues = new KeyValuePair<int, double>[n];

            for (int i = 0; i < n; i++)
            {
                keyValues[i] = new KeyValuePair<int, double>(i, Next());
            }

            IEnumerable<int> subset = from x in keyValues
                orderby x.Value
                select x.Key;

            // If k exceeds n, all n indices are returned. The query is lazy, so no random keys are
            // drawn after construction.
            var orderedSubset = from x in subset.Take(k)
                     orderby x
                     select x;

            return orderedSubset;
        }

        #endregion
    }
}
