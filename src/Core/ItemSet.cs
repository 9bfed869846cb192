using System.IO;
using SyntheticDataGenerator.Generators;

namespace SyntheticDataGenerator.Core
{
    /// <summary>
    /// Represents a set of items with associated probabilities.
    /// </summary>
    public class ItemSet
    {        
        #region data members

        /// <summary>
        /// The uniform distribution used to generate items.
        /// </summary>
        protected UniformGenerator uniformGenerator = new UniformGenerator();

        #endregion

        #region protected properties

        /// <summary>
        /// The number of items in this set.
        /// </summary>
        protected int itemCount;

        /// <summary>
        /// The probability of each item occurring.
        /// </summary>
        protected double[] probabilities;

        /// <summary>
        /// The cumulative probabilities.
        /// </summary>
        protected double[] cumulativeProbabilities;

        #endregion
             
        #region constructors

        /// <summary>
        /// Creates and initializes a new ItemSet instance.
        /// </summary>
        /// <param name="itemCount">The number of items</param>
        public ItemSet(int itemCount)
        {
            // Item weights are exponential draws normalized to sum to 1. GetItem then samples
            // items in proportion to those weights.
            this.itemCount = itemCount;

            // initialize distribution 
            ExponentialGenerator generator = new ExponentialGenerator(1);

            probabilities = new double[itemCount];

            for (int i = 0; i < probabilities.Length; i++)
            {
                probabilities[i] = generator.Next();
            }

            // normailze the probabilities to sum to 1.0
            NormalizeAndCalculateCumulativeProbabilities();
        }

        #endregion

        #region methods

        /// <summary>
        /// Normalizes the probability of the items and calculates 
        /// the cumulative probabilities.
        /// </summary>
        protected void NormalizeAndCalculateCumulativeProbabilities()
        {
            // Scales all items to a total of 1. The cumulative table is rebuilt from the scaled
            // values, so its last entry is about 1.0.
            Normalize(probabilities, 0, itemCount - 1);

            cumulativeProbabilities = new double[itemCount];

            // calculate the cumulative probabilities

            cumulativeProbabilities[0] = probabilities[0];

            for (int i = 1; i < itemCount; i++)
            {
                cumulativeProbabilities[i] = probabilities[i] + cumulativeProbabilities[i - 1];
            }
        }

        /// <summary>
        /// Normalizes the probabilities of a subset of the the items.
        /// </summary>
        /// <param name="probabilityArray">The item probability array</param>
        /// <param name="low">The low range for the subset</param>
        /// <param name="high">The high range for the subset</param>
        protected void Normalize(double[] probabilityArray, int low, int high)
        {
            double sum = 0;

            // Covers low to high inclusive. Subclasses use this to normalize single sibling
            // blocks.
            for (int i = low; i <= high; i++)
            {
                sum += probabilityArray[i];
            }

            for (int i = low; i <= high; i++)
            {
                probabilityArray[i] /= sum;
            }
        }

        /// <summary>
        /// Chooses an item at random.
        /// </summary>
        /// <returns>An item index.</returns>
        public int GetItem()
        {
            double d = uniformGenerator.Next();
            int itemIndex = (int)(d * itemCount);

            // Corrects the uniform guess by the distance between d and the cumulative value there,
            // so the scans below start closer to the target.
            itemIndex += (int)((d - cumulativeProbabilities[itemIndex]) * itemCount);
            
            // Clamped because the correction can push the index outside the array.
            if (itemIndex < 0)
                itemIndex = 0;

            if (itemIndex >= itemCount)
                itemIndex = itemCount - 1;

            // see if we have to increase itemIndex
            for (; itemIndex < (itemCount - 1) && d > cumulativeProbabilities[itemIndex]; itemIndex++) ;

            // if itemIndex is too big, decrease it
            for (; itemIndex > 0 && d <= cumulativeProbabilities[itemIndex - 1]; itemIndex--) ;

            return itemIndex;
        }

        /// <summary>
        /// Gets the weight for the specified item.
        /// </summary>
        /// <param name="item">The item to get the weight for.</param>
        /// <returns>The item's probability.</returns>
        public double GetWeight(int item)
        {
            // zero case
            if (item == 0)
                return cumulativeProbabilities[item];

            // Rebuilds the weight from the cumulative table, so it reflects the final normalized
            // values.
            return cumulativeProbabilities[item] - cumulativeProbabilities[item - 1];
        }

        public virtual void Write(TextWriter writer)
        {
            writer.WriteLine("Items:");

            for (int i = 0; i < itemCount; i++)
            {
                writer.WriteLine("{0} {1}", i, probabilities[i]);
            }
        }

        #endregion

    }
}
