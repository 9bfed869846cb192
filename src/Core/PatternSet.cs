using System.IO;
using System.Linq;
using SyntheticDataGenerator.Generators;
using SyntheticDataGenerator.ParameterSets;

namespace SyntheticDataGenerator.Core
{
    /// <summary>
    /// Contains a set of Patterns and an associated item set for
    /// generating those patterns.
    /// </summary>
    public class PatternSet
    {
        #region protected data members

        /// <summary>
        /// The set of patterns.
        /// </summary>
        protected Pattern[] patterns;

        /// <summary>
        /// The item set to construct patterns from.
        /// </summary>
        protected ItemSet items;
        #endregion

        #region properties

        /// <summary>
        /// The number of patterns in this set.
        /// </summary>
        public int PatternCount { get; set; }

        /// <summary>
        /// Running sum of the normalized pattern probabilities. Only the public constructor fills
        /// it.
        /// </summary>
        public double[] CumulativeProbabilities { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Creates and initializes an instance of a pattern set.
        /// </summary>
        /// <param name="items">The item set.</param>
        /// <param name="patternParameters">Parameters for the pattern.</param>
        /// <param name="repetitionLevel">Amount of repetition for each pattern.</param>
        /// <param name="repetitionVariance">Variance in repetition.</param>
        protected PatternSet(ItemSet items, PatternParameters patternParameters, double repetitionLevel, double repetitionVariance)
        {
            this.items = items;

            // Builds each pattern with a Poisson length (minimum 1), an exponential weight and a
            // normal confidence. Part of each pattern may be copied from the one before it.
            PatternCount = patternParameters.PatternCount;

            NormalGenerator confidenceGenerator = new NormalGenerator(patternParameters.Confidence, patternParameters.ConfidenceVariance);

            ExponentialGenerator weightGenerator = new ExponentialGenerator(1);

            ExponentialGenerator correlationGenerator = new ExponentialGenerator(1);

            PoissonGenerator poisson = new PoissonGenerator(patternParameters.AverageLength - 1);

            NormalGenerator repetitionLevelGenerator = new NormalGenerator(repetitionLevel, repetitionVariance);

            UniformGenerator uniformGenerator = new UniformGenerator();


            patterns = new Pattern[PatternCount];
        
            for (int count = 0; count < PatternCount; count++)
            {
               // start a new pattern
               int startSlot = 0;

               patterns[count] = new Pattern(1 + poisson.NextInt(), weightGenerator.Next(), confidenceGenerator.Next());

               
                    // see if we can correlate to previous pattern
              if (patternParameters.Correlation > 0 && count > 0)
               {
                  // calculate correlation coefficient
                  double correlation = correlationGenerator.Next();
                  // For example, a length of 4, Correlation 0.25 and a draw of 1 give (int)(1 +
                  // .5) = 1 shared item.
                  int common = (int)(patterns[count].Items.Length * patternParameters.Correlation * correlation + .5);

                  // check against length of previous pattern
                  if (common > patterns[count - 1].Items.Length)
                     common = patterns[count - 1].Items.Length;
                                 
                  // check against length of this pattern
                  if (common > patterns[count].Items.Length)
                     common = patterns[count].Items.Length;

                  // add in items from previous pattern
                  int[] subset = uniformGenerator.ChooseRandomSubset(patterns[count-1].Items.Length, common).ToArray();

                 // Shared items fill the first slots, and new items go from startSlot onward.
                 for (int which = 0; which < common; which++)
                 {
                     patterns[count].Items[which] = patterns[count - 1].Items[subset[which]];
                 }

                  // The remaining slots are filled below with new items.
                  startSlot = common;
               }
               else
                  startSlot = 0;

               // see if we should compute items w/ repetition
             if (repetitionLevel == 0)
               {
                  for (int whichItem = startSlot; whichItem < patterns[count].Items.Length; whichItem++)
                  {
                     patterns[count].Items[whichItem] = items.GetItem();
                  }
               }
               else
               {
                  // use per-item repetition generation
                  double curRepetitionLevel = repetitionLevelGenerator.Next();

                  for (int whichItem = startSlot; whichItem < patterns[count].Items.Length; whichItem++)
                  {
                     // decide whether to repeat 
                     if (whichItem > 0 && uniformGenerator.Next() < curRepetitionLevel)
                     {
                        // Copies an item from an earlier slot of the same pattern, so items can
                        // repeat within a pattern.
                        patterns[count].Items[whichItem] = patterns[count].Items[ (int)(whichItem * uniformGenerator.Next())];
                     }
                     else
                     {
                        patterns[count].Items[whichItem] = items.GetItem();
                     }
                  }
               }
            }
        }

        /// <summary>
        /// Creates and initializes an instance of a pattern set.
        /// </summary>
        /// <param name="itemCount">The number of items to include on the generated item set.</param>
        /// <param name="patternParameters">Parameters for the pattern.</param>
        /// <param name="repetitionLevel">Amount of repetition for each pattern.</param>
        /// <param name="repetitionVariance">Variance in repetition.</param>
       public PatternSet(int itemCount, PatternParameters patternParameters, double repetitionLevel = 0, double repetitionVariance = .2)
            : this(new ItemSet(itemCount), patternParameters, repetitionLevel, repetitionVariance)
       {         
          // Runs after the base construction, so all patterns exist before their weights are
          // normalized.
          CalculateProbabilities();
        }

        #endregion

        #region methods

       protected void CalculateProbabilities()
       {
           // normalize the probabilities
           double sum = 0;

           for (int i = 0; i < PatternCount; i++)
           {
               sum += patterns[i].Probability;
           }
           
           for (int i = 0; i < PatternCount; i++)
           {
               // Weights are scaled to sum to 1. The raw weights are lost.
               patterns[i].Probability /= sum;
           }
           
           // calculate the cumulative probabilities
           CumulativeProbabilities = new double[PatternCount];

           CumulativeProbabilities[0] = patterns[0].Probability;

           for (int i = 1; i < PatternCount; i++)
           {
               CumulativeProbabilities[i] = CumulativeProbabilities[i - 1] + patterns[i].Probability;
           }
       }

        /// <summary>
        /// Gets an instance of a pattern,
        /// </summary>
        /// <param name="i">The index of the pattern.</param>
        /// <returns>The pattern.</returns>
        public virtual Pattern GetPattern(int i)
        {
            return patterns[i];
        }

        /// <summary>
        /// Writes this Pattern Set to the specified TextWriter.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(TextWriter writer)
        {
            items.Write(writer);

            writer.WriteLine();
            writer.WriteLine("Patterns:");

            // Writes patterns from most to least likely. This order differs from the index order
            // used by GetPattern.
            var patternsByProbability = from p in patterns
                    orderby p.Probability descending
                    select p;

            foreach (Pattern p in patternsByProbability)
            {
                p.Write(writer);
            }
        }

        #endregion
    }
}

namespace SyntheticDataGenerator.Core
{
    /// <summary>
    /// Represents a set of items where the popularity of each item is determined
    /// by its depth in the taxonomy.
    /// </summary>
    public class TaxonomyItemSet : ItemSet
    {
        #region protected data members

        /// <summary>
        /// The taxonomy this item set uses.
        /// </summary>
        protected Taxonomy taxonomy;        

        /// <summary>
        /// The probabilities modified to include taxonomy.
        /// </summary>
        protected double[] taxonomyProbabilities;

        #endregion

        #region constructors
        /// <summary>
        /// Creates and initializes a new instance of a TaxonomyItemSet.
        /// </summary>
        /// <param name="itemCount">The number of items.</param>
        /// <param name="taxonomy">The taxonomy.</param>
        public TaxonomyItemSet(int itemCount, Taxonomy taxonomy)
            : base(itemCount)
        {
            // Item probability depends on position in the tree. Each item's weight within its
            // siblings is scaled by its parent's weight times DepthRatio.
            this.taxonomy = taxonomy;

            taxonomyProbabilities = new double[itemCount];

            // normalize roots
            Normalize(probabilities, 0, taxonomy.RootCount - 1);

            // normalize all children
            for (int i = 0; i < itemCount && taxonomy.GetChildCount(i) > 0; i++)
            {
                Normalize(probabilities, taxonomy.GetFirstChild(i), taxonomy.GetLastChild(i));
            }

            for (int i = 0; i < itemCount; i++)
            {
                // A copy that becomes per-block cumulative sums, which Specialize uses to choose a
                // child.
                taxonomyProbabilities[i] = probabilities[i];
            }

            for (int i = 0; i < itemCount; i++)
            {
                if (taxonomy.GetChildCount(i) > 0)
                {
                    for (int j = taxonomy.GetFirstChild(i); j < taxonomy.GetLastChild(i); j++)
                    {
                        // Turns the block into running sums that end near 1.0.
                        taxonomyProbabilities[j + 1] += taxonomyProbabilities[j];
                    }
                }
            }

            // Parents have lower indices, so each parent is already scaled when its children read
            // it.
            for (int i = taxonomy.RootCount; i < itemCount; i++)
            {
                probabilities[i] *= probabilities[taxonomy.Structure[i]] * taxonomy.DepthRatio;
            }

            // Renormalizes across all items and rebuilds the cumulative table used by GetItem.
            NormalizeAndCalculateCumulativeProbabilities();
        }

        #endregion

        #region methods

        /// <summary>
        /// Specializes the specified item.
        /// </summary>
        /// <param name="item">The item to specialize.</param>
        /// <returns>A specialized item.</returns>
        public int Specialize(int item)
        {
            // Walks down to a leaf and chooses each child by its share within its sibling block.
            int childCount = taxonomy.GetChildCount(item);

            if (childCount == 0)
                return item;

            int start = taxonomy.GetChild(item, 0);

            int end = taxonomy.GetChild(item, childCount - 1);

            double d = uniformGenerator.Next();

            int p = (int)(start + (d * childCount));
            
            if (p > end)
                p--;

            // see if we have to increase i
            for (; p < end && d > taxonomyProbabilities[p]; p++) ;
              
            // if i is too big, decrease it
            for (; p > start && d < taxonomyProbabilities[p - 1]; p--) ;

            // Recursion continues until an item with no children is reached.
            return Specialize(p);
        }
       
        public override void Write(TextWriter writer)
        {
            writer.WriteLine("Items:");

            for (int i = 0; i < itemCount; i++)
            {
                // Each line is an item, its weight, and its first and last child. Items without
                // children show -1 and -2.
                writer.WriteLine("{0} {1} {2} {3}", i, probabilities[i], taxonomy.GetFirstChild(i), 
                    taxonomy.GetLastChild(i));
            }
        }
    
        #endregion
    }
}
