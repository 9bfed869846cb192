using SyntheticDataGenerator.Generators;

namespace SyntheticDataGenerator.Core
{
    /// <summary>
    /// Draws patterns from a PatternSet in proportion to their normalized probabilities, and can
    /// hand back the last drawn pattern once more.
    /// </summary>
    public class PatternSetIterator
    {
        protected PatternSet patternSet;
        /// <summary>
        /// Index of the last pattern returned. A negative value marks a pattern that was put back
        /// and must be returned by the next call.
        /// </summary>
        protected int lastPattern;
        protected UniformGenerator uniformGenerator = new UniformGenerator();

        public PatternSetIterator(PatternSet patternSet)
        {
            this.patternSet = patternSet;
            this.lastPattern = 0;
        }

        public Pattern GetPattern()
        {
            // if we have unget this pattern, return it
            if (lastPattern < 0)
            {
                // Restores the index so that a second call draws a fresh pattern.
                lastPattern = ~lastPattern;
                return patternSet.GetPattern(lastPattern);
            }

            double g = uniformGenerator.Next();
            // Starts the search at the index a uniform spread would give, then walks along the
            // cumulative table to the exact slot.
            int i = (int)(g * patternSet.PatternCount);

            // g stays below 1.0, so this only guards against the product rounding up to
            // PatternCount.
            if (i == patternSet.PatternCount)
                i--;

            // see if we have to increase i
            for (; i < (patternSet.PatternCount - 1)
                && g > patternSet.CumulativeProbabilities[i]; i++);
                        
            // if i is too big, decrease it
            for (; i > 0 && g < patternSet.CumulativeProbabilities[i - 1]; i--);

            // Remembered so that UnGetPattern can mark this exact pattern as put back.
            this.lastPattern = i;

            return patternSet.GetPattern(i);
        }

        public void UnGetPattern()
        {
            // The complement flags the index as put back, index 0 included, without storing a
            // second field.
            lastPattern = ~lastPattern;
        }
    }
}
