using System.IO;

namespace SyntheticDataGenerator.ParameterSets
{
    /// <summary>
    /// Contains the parameters for generation of sequences.
    /// </summary>
    public class SequenceParameters : CreatorParameters
    {
        #region properties

        /// <summary>
        /// The number of sequences.
        /// </summary>
        public int SequenceCount { get; set; }

        /// <summary>
        /// The average length of sequences.
        /// </summary>
        public double AverageSequenceLength { get; set; }

        /// <summary>
        /// The parameters for the pattern set used to create
        /// sequences.
        /// </summary>
        public PatternParameters LSeqParameters { get; set; }

        /// <summary>
        /// Set to true to create flat sequences.
        /// </summary>
        public bool FlatSequences { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new instance of a Parameters object with default values.
        /// </summary>
        public SequenceParameters()
        {
            // Sequence defaults: shorter transactions over fewer items, with many short item
            // patterns (average length 1.25) that serve as the units of the sequences.
            SequenceCount = 100000;

            AverageSequenceLength = 10;

            FlatSequences = false;

            // A separate pattern set for sequences. Its item indices refer to the item patterns,
            // not to raw items.
            LSeqParameters = new PatternParameters();
            LSeqParameters.PatternCount = 5000;
            LSeqParameters.AverageLength = 4;

            AverageTransactionLength = 2.5;
            ItemCount = 10000;

            LisParameters.PatternCount = 25000;
            LisParameters.AverageLength = 1.25;
        }

        #endregion

        #region methods

        /// <summary>
        /// Writes this parameter object. 
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(TextWriter writer)
        {
            writer.WriteLine("SequenceCount={0}, AverageSequenceLength={1}", SequenceCount, AverageSequenceLength);
            writer.WriteLine("FlatSequences={0}", FlatSequences);
            writer.WriteLine("Sequence Patterns:");
            LSeqParameters.Write(writer);
            // The sequence lines come before the shared lines in the .config file.
            base.Write(writer);
        }

        #endregion
    }
}
