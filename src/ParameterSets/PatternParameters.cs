using System.IO;

namespace SyntheticDataGenerator.ParameterSets
{
    /// <summary>
    /// Defines the parameters for a pattern set.
    /// </summary>
    public class PatternParameters
    {
        #region data members

        /// <summary>
        /// Number of patterns in this pattern set.
        /// </summary>
        public int PatternCount;

        /// <summary>
        /// The average length for a pattern.
        /// </summary>
        public double AverageLength;

        /// <summary>
        /// The correlation between consecutive patterns with respect to contained items.
        /// </summary>
        public double Correlation;

        /// <summary>
        /// The average confidence level for using a pattern.
        /// </summary>
        public double Confidence;

        /// <summary>
        /// The confidence variance.
        /// </summary>
        public double ConfidenceVariance;

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new PatternParameter structure with default values.
        /// </summary>
        public PatternParameters()
        {
            // Defaults for the pattern set used by plain transactions. SequenceParameters
            // overrides the count and length for its own sets.
            PatternCount = 10000;
            AverageLength = 4;
            Correlation = .25;
            Confidence = .75;
            ConfidenceVariance = .1;
        }

        #endregion

        #region methods

        /// <summary>
        /// Writes this parameter object. 
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(TextWriter writer)
        {
            // One line of the .config file and the console echo, so keep it in step with the
            // fields above.
            writer.WriteLine("PatternCount={0}, AveragePatternLength={1}, Correlation={2}, AverageConfidence={3}," +
                " ConfidenceVariance={4}", PatternCount, AverageLength, Correlation, Confidence, ConfidenceVariance);

        }

        #endregion

    }
}
