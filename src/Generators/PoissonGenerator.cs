using System;
using System.Linq;

namespace SyntheticDataGenerator.Generators
{
    /// <summary>
    /// A generator that uses a Poisson distribution. This code
    /// is translated from Numerical Recipes in C.
    /// </summary>
    public class PoissonGenerator : IGenerator
    {
        #region data members

        /// <summary>
        /// The mean of the Poisson distribution.
        /// </summary>
        protected double lambda;

        /// <summary>
        /// Looked up from table.
        /// </summary>
        protected double sq;

        /// <summary>
        /// Looked up from table.
        /// </summary>
        protected double alxm;

        /// <summary>
        /// Looked up from table.
        /// </summary>
        protected double g;

        /// <summary>
        /// Coefficients used in searching a table for values.
        /// </summary>
        protected static double[] coefficients = new double[]{76.18009173, -86.50532033, 24.01409822, 
                -1.231739516, .00120858003, -0.00000536382};

        /// <summary>
        /// A generator of uniform random double values.
        /// </summary>
        protected UniformGenerator uniformGenerator = new UniformGenerator();
        #endregion

        #region construtors

        /// <summary>
        /// Creates a new instance of PoissonGenerator.
        /// </summary>
        /// <param name="lambda">The mean of the generated distribution.</param>
        public PoissonGenerator(double lambda)
        {
            // Callers pass the wanted mean minus one and add one to each draw. For example, an
            // average of 10 gives lambda 9, and draws are then never below 1.
            this.lambda = lambda;

            // For small means the direct product method is used. For larger means it uses
            // rejection sampling, which needs the precomputed sq, alxm and g.
            if (lambda < 12)
                g = Math.Exp(-lambda);
            else 
            {
                sq = Math.Sqrt(2.0 * lambda);                
                alxm = Math.Log(lambda);
                // g holds ln of the Poisson weight at lambda, which the rejection test uses to
                // scale its ratio.
                g = lambda * alxm - GammaLn(lambda + 1.0);
            }
        }

        #endregion

        #region methods

        public int NextInt()
        {
            // Next already returns whole numbers, so the rounding only converts the type.
            return (int)Math.Round(Next());
        }

        /// <summary>
        /// Calculates the next random value in the generated sequence.
        /// </summary>
        /// <returns>The next random value.</returns>
        public double Next()
        {
            double em;

            if (lambda < 12.0)
            {
                em = -1.0;
                double t = 1.0;

                do
                {
                    // Counts how many uniform factors are multiplied in before the product drops
                    // to e^-lambda or lower. That count minus one is the sample.
                    em++;

                    t *= uniformGenerator.Next();
                } while (t > g);
            }
            else
            {
                while (true)
                {
                    double t;
                    // A Lorentzian comparison draw centered on lambda with width sq. Negative
                    // candidates are rejected and redrawn.
                    double ym = Math.Tan(Math.PI * uniformGenerator.Next());
                    em = sq * ym + lambda;

                    if (em >= 0.0)
                    {
                        em = Math.Floor(em);
                        // Acceptance ratio of the Poisson weight to the comparison function. The
                        // 0.9 keeps the ratio at 1 or below.
                        t = 0.9 * (1.0 + ym * ym) * Math.Exp(em * alxm - GammaLn(em + 1.0) - g);

                        if (uniformGenerator.Next() <= t)
                            break;
                    }
                }
            }

            return em;
        }

        /// <summary>
        /// Uses a table to lookup gamma function values.
        /// </summary>
        /// <param name="x">The value to calculate the function for.</param>
        /// <returns>The calculated value.</returns>
        protected double GammaLn(double x)
        {
            // Returns ln Gamma(x) from a fixed series in the six coefficients. It is meant for x >
            // 0.
            double y = x - 1.0;

            double tmp = y + 5.5;

            tmp -= (y + .5) * Math.Log(tmp);

            double s = 1.0;

            for (int i = 0; i < 6; i++)
            {
                y++;

                s += coefficients[i] / y;
            }

            return -tmp + Math.Log(2.50662827465 * s);
        }

        #endregion
    }
}
