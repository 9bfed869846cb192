using System;
using System.Linq;
using SyntheticDataGenerator.ParameterSets;

namespace SyntheticDataGenerator.Core
{
    /// <summary>
    /// A pattern set whose items are nodes of a taxonomy; each stored item is turned into a leaf
    /// only when a pattern is handed out.
    /// </summary>
    public class TaxonomyPatternSet : PatternSet
    {
        // Construct a pattern set from the specified item set with the specified number of patterns and correlation
        public TaxonomyPatternSet(int itemCount, PatternParameters patternParameters, Taxonomy taxonomy, double repetitionLevel = 0, double repetitionVariance = 0.2)
            : base(new TaxonomyItemSet(itemCount, taxonomy), patternParameters, repetitionLevel, repetitionVariance)
        {
            // Factor in specialization probabilities
            for (int iPattern = 0; iPattern < PatternCount; iPattern++)
            {
                // Scale each pattern by the geometric mean of its item weights, so the adjustment
                // does not depend on pattern length; for example weights 0.5 and 0.125 give
                // sqrt(0.0625) = 0.25.
                double geometricMean = 1.0;
                for (int iItem = 0; iItem < patterns[iPattern].Items.Length; iItem++)
                {
                    geometricMean *= items.GetWeight(patterns[iPattern].Items[iItem]);
                }
                geometricMean = Math.Pow(geometricMean, 1.0 / patterns[iPattern].Items.Length);
                patterns[iPattern].Probability *= geometricMean;
            }

            // Recalculate the probabilities
            CalculateProbabilities();
        }

        // Gets a pattern from a taxonomy pattern set (i.e. a pattern where the items are random non-leaf elements of the taxonomy)
        public override Pattern GetPattern(int index)
        {
            // A fresh copy is returned every time, so the stored pattern keeps its non-leaf items
            // and can be specialized differently on the next call.
            Pattern pattern = new Pattern(patterns[index].Items.Length, 0, patterns[index].Confidence);

            // Specialize all items to leaf nodes
            for (int i = 0; i < patterns[index].Items.Length; i++)
            {
                pattern.Items[i] = ((TaxonomyItemSet)items).Specialize(patterns[index].Items[i]);
            }

            return (pattern);
        }
    }
}
