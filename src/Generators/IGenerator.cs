namespace SyntheticDataGenerator.Generators
{
    // Simple interface for a random-number generator that generates an arbitrary sequence of numbers
    public interface IGenerator
    {
        /// <summary>
        /// Each call returns the next value; the range and distribution depend on the
        /// implementation.
        /// </summary>
        double Next();
    }
}
