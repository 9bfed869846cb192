using System;

namespace SyntheticDataGenerator.Generators
{   
    // Generates a sequence of pseudo-random numbers [0..+infinity) with a Negative Exponential distribution
    public class ExponentialGenerator : IGenerator
    {
        // Store parameters
        protected double mean;

        protected UniformGenerator uniformGenerator = new UniformGenerator();

        // Initialise with mean (defaulting to 1.0)
        public ExponentialGenerator(double mean = 1)
        {
            // Store parameters
            this.mean = mean;
        }

        // Returns a negative exponentially distribution variate (-mean * ln(z) where z is [0..1))
        public double Next()
        {
            double z = 0;
            do
            {
                // A zero is redrawn because -Log(0) is infinite; for example z = 0.5 with mean 2
                // gives about 1.386.
                z = uniformGenerator.Next();
            }
            while (z == 0);
            return (mean * -Math.Log(z));
        }
    }
}
