using System;
using System.IO;

namespace SyntheticDataGenerator.ParameterSets
{    
    /// <summary>
    /// Contains the parameters for generation of taxonomies.
    /// </summary>
    public class TaxonomyParameters : TransactionParameters
    {
        #region properties

        /// <summary>
        /// The number of items in level 0.
        /// </summary>
        public int RootCount { get; set; }

        /// <summary>
        /// The average number of children for non-leaf items.
        /// </summary>
        public double Fanout { get; set; }
            
        /// <summary>
        /// The average number of levels.
        /// 0 indicates the default.
        /// </summary>
        public double AverageLevelCount { get; set; }

        /// <summary>
        /// The ratio of probability of an item to its predecessor.
        /// </summary>
        public double DepthRatio { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new instances of a Taxonomy. 
        /// </summary>
        public TaxonomyParameters()
        {
            // A Fanout or RootCount of 0 asks CalculateValues to derive the value.
            RootCount = 250;
            Fanout = 5;
            AverageLevelCount = 0;
            DepthRatio = 1;
        }

        #endregion

        #region methods

        /// <summary>
        /// Calculates the missing values for rootcount, fanout, level count, and item count.
        /// Note that if AverageLevelCount is set, there may be imprecision on the level count 
        /// because of the randomness in calculations.
        /// </summary>
        public void CalculateValues()
        {
            // Fills in whichever of Fanout and RootCount is 0, or resets both to the defaults.
            // When both are set, nothing changes.
            if (Fanout == 0 && RootCount == 0)
            {
                RootCount = 250;
                Fanout = 5;
            }
            else if (Fanout == 0 && RootCount != 0)
            {
                if (AverageLevelCount == 0)
                    Fanout = 5;
                else
                {
                    double numerator;

                    // Solves ItemCount/RootCount - 1 = Fanout^(levels-1). For example, 1000 items,
                    // 10 roots and 3 levels give ln 99 / 2, so Fanout is about 9.95.
                    numerator = (double)ItemCount / RootCount - 1.0;

                    numerator = Math.Log(numerator) / (AverageLevelCount - 1);

                    Fanout = Math.Exp(numerator);
                }
            }
            else if (RootCount == 0 && Fanout != 0)
            {
                if (AverageLevelCount == 0)
                    RootCount = 250;
                else
                {
                    // For example, 1000 items, Fanout 5 and 3 levels give 1000 / 26, so RootCount
                    // is 38. The result is never below 1.
                    RootCount = (int)(ItemCount / (1.0 + Math.Pow(Fanout, AverageLevelCount - 1)));

                    if (RootCount < 1)
                        RootCount = 1;
                }
            }
        }

        public override void Write(TextWriter writer)
        {
            base.Write(writer);

            // Written after the base lines, so the taxonomy settings come last in the .config
            // file.
            writer.WriteLine("RootCount={0}, LevelCount={1}, FanOut={2}, DepthRatio = {3}",
                RootCount, AverageLevelCount, Fanout, DepthRatio);
        }

        #endregion

    }
}
