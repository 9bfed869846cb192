using System;

namespace SyntheticDataGenerator.Generators
{
    /// <summary>
    /// A generator of seed values for Uniform Generators
    /// </summary>
    public class SeedGenerator
    {
        #region data members

        /// <summary>
        /// The distribution of uniform random values.
        /// </summary>
        protected static UniformGenerator seedDistribution;

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new instance of SeedGenerator, creating a distribution with
        /// a random master seed.
        /// </summary>
        static SeedGenerator()
        {
            // Without a master seed, the seed of every generator derives from this clock-based
            // Random.
            Random random = new Random();

            // Negated so that the seed takes the reinitialization path inside UniformGenerator.
            seedDistribution = new UniformGenerator(-random.Next());
        }

        #endregion
              
        #region methods

        /// <summary>
        /// Sets the master seed for this generator.
        /// </summary>
        /// <param name="masterSeed">The master seed.</param>
        public static void SetMasterSeed(int masterSeed)
        {
            // Replacing the source only affects generators created after this call. Existing ones
            // keep their seeds.
            seedDistribution = new UniformGenerator(masterSeed);
        }

        /// <summary>
        /// Gets the next seed in the sequence.
        /// </summary>
        /// <returns>The next seed.</returns>
        public static int Next()
        {
            // The product of two uniforms lies in [0,1), so the seed lies in (-IM, 0]. That
            // non-positive value makes each new generator initialize itself.
            double d = seedDistribution.Next() * seedDistribution.Next();

            return (int)(-int.MaxValue * d);
        }
              

        #endregion

    }
}
