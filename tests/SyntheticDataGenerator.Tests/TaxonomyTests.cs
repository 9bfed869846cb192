using System;
using System.Linq;
using SyntheticDataGenerator.Core;
using SyntheticDataGenerator.Generators;
using SyntheticDataGenerator.ParameterSets;
using Xunit;

namespace SyntheticDataGenerator.Tests
{
    public class TaxonomyTests
    {
        [Theory]
        // both missing: the defaults
        [InlineData(1000, 0, 0, 3, 250, 5)]
        // fanout missing, no level count: the default fanout
        [InlineData(1000, 10, 0, 0, 10, 5)]
        // fanout missing: (1000 / 10 - 1)^(1 / (3 - 1))
        [InlineData(1000, 10, 0, 3, 10, 9.9498743710662)]
        // roots missing, no level count: the default roots
        [InlineData(1000, 0, 5, 0, 250, 5)]
        // roots missing: 1000 / (1 + 5^(3 - 1)), cut to an integer
        [InlineData(1000, 0, 5, 3, 38, 5)]
        // roots missing and fewer than one: at least one root
        [InlineData(10, 0, 5, 4, 1, 5)]
        // both given: kept as they are
        [InlineData(1000, 7, 3, 3, 7, 3)]
        public void CalculateValuesDerivesMissingRootsOrFanout(int items, int roots, double fanout, double levels,
            int expectedRoots, double expectedFanout)
        {
            TaxonomyParameters parameters = new TaxonomyParameters
            {
                ItemCount = items, RootCount = roots, Fanout = fanout, AverageLevelCount = levels
            };

            parameters.CalculateValues();

            Assert.Equal(expectedRoots, parameters.RootCount);
            Assert.Equal(expectedFanout, parameters.Fanout, 10);
        }

        [Fact]
        public void SpecializeDrawsEveryParentsChildrenByTheirWeights()
        {
            SeedGenerator.SetMasterSeed(-11);
            Taxonomy taxonomy = new Taxonomy(40, 2, 15, 1);
            TaxonomyItemSet items = new TaxonomyItemSet(40, taxonomy);
            const int draws = 200000;

            foreach (int parent in new[] { 0, 1 })
            {
                int first = taxonomy.GetFirstChild(parent);
                int last = taxonomy.GetLastChild(parent);
                int[] counts = new int[last + 1];
                for (int i = 0; i < draws; i++)
                {
                    // a grandchild is counted for the child it descends from
                    int child = items.Specialize(parent);
                    while (taxonomy.Structure[child] != parent)
                        child = taxonomy.Structure[child];
                    counts[child]++;
                }

                double blockWeight = Enumerable.Range(first, last - first + 1).Sum(items.GetWeight);
                for (int child = first; child <= last; child++)
                    Assert.Equal(items.GetWeight(child) / blockWeight, (double)counts[child] / draws, 0.005);
            }
        }
    }
}
