using System;
using System.Linq;

namespace SyntheticDataGenerator.Generators
{
    // Generates a sequence of pseudo-random numbers [-infinity..+infinity] with a Normal (Gaussian) distribution
    public class NormalGenerator : IGenerator
    {
        // Store parameters
        protected double mu;
        /// <summary>
        /// The deviate is scaled as deviate * sigma + mu, so sigma 0 always yields mu.
        /// </summary>
        protected double sigma;

        // The mu and sigma internals of the Box-Muller method generate two random deviates every loop execution and
        //  we can return one of these deviates on the next invocation of Next() to enable amortization of the internal cost
        protected bool hasExtraDeviate = false;
        protected double extraDeviate = 0;
        protected UniformGenerator uniformGenerator = new UniformGenerator();

        // Initialise with a Mu and Sigma
        public NormalGenerator(double mu, double sigma)
        {
            this.mu = mu;
            this.sigma = sigma;
        }

        // Returns a deviate with no bias which must be scaled by the parameters mu and sigma by the caller
        protected double GetDeviate()
        {
            // Uses the second deviate left over from the previous call, so every other call draws
            // no uniforms at all.
            if (hasExtraDeviate)
            {
                hasExtraDeviate = false;
                return (extraDeviate);
            }
    
            // Box-Muller method: continually generate points in the 2x2 square [(-1, 1) - (-1, 1)]
            // until we get a point (v1, v2) which is inside the unit circle inscribed in the square
            double r, v1, v2;
            // Rejection sampling: r = 0 is excluded so Log(r)/r stays finite, and r >= 1 is
            // excluded so the points are uniform in the disc; about 21% of the draws are thrown
            // away.
            do
            {
                v1 = 2 * uniformGenerator.Next() - 1; // [(0.0) - (1.0)] * 2 - 1 = [-1 - 1]
                v2 = 2 * uniformGenerator.Next() - 1; // [(0.0) - (1.0)] * 2 - 1 = [-1 - 1]
                r = v1 * v1 + v2 * v2;
            }
            while (r >= 1 || r == 0);

            // Transform (v1, v2) from Cartesian to polar co-ordinates
            double factor = Math.Sqrt((-2 * Math.Log(r)) / r);

            // Each invocation produces two deviates, but we only return one, so store the unused one for next time
            extraDeviate = v1 * factor;
            // The cached value lives in the instance, so a generator shared between callers passes
            // its halves on to whichever caller comes next.
            hasExtraDeviate = true;

            return (v2 * factor);
        }

        // Returns a normally distributed variate (deviate * sigma + mu)
        public double Next()
        {
            return (GetDeviate() * sigma + mu);
        }
    }
}
