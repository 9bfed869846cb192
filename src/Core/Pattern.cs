using System.IO;

namespace SyntheticDataGenerator.Core
{
    // Information about one of the patterns in a pattern set

    public class Pattern
    {
        // Items in the patterns
        public int[] Items { get; set; }

        // Cumulative probability of this pattern
        public double Probability { get; set; }

        // How likely all the items in the pattern will be included
        public double Confidence { get; set; }

        // Number of items in the pattern
        public int Length { get { return (Items.Length); } }

        // Create a pattern with the specified number of items
        public Pattern(int length, double probability, double confidence)
        {
            // Items start as zeros; the caller fills them in.
            Items = new int[length];
            Probability = probability;
            Confidence = confidence;
        }

        // Write formatted data to a text writer (includes Probability, Confidence and Item data)
        public void Write(TextWriter writer)
        {
            // Output line format: probability, confidence, then the items, separated by spaces,
            // with no header.
            writer.Write("{0} {1}", Probability, Confidence);
            foreach (int item in Items)
            {
                writer.Write(" {0}", item);
            }
            writer.WriteLine();
        }
    }
}
