/*
 * Builds transactions as lists of item ids by drawing weighted patterns from a PatternSetIterator
 * and copying a random subset of each pattern's items into Items. Ids come from a static counter
 * shared by all instances, so they run consecutively across every transaction made in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SyntheticDataGenerator.Generators;

namespace SyntheticDataGenerator.Core
{
    public class Transaction
    {
        protected int id;

        public List<int> Items = new List<int>();

        protected int expectedLength;

        protected static UniformGenerator uniformGenerator = new UniformGenerator();

        protected static int nextId = 0;

        public Transaction(int expectedLength)
        {
            this.expectedLength = expectedLength;

            id = nextId;

            nextId++;
        }

        public Transaction(PatternSetIterator lits, int tlen)
            : this(tlen)
        {
            for (; Items.Count < tlen; )
            {
                Pattern pattern = lits.GetPattern();

                // A rejected pattern is pushed back on the iterator and ends the loop, so a
                // transaction can stop short of tlen.
                if (!AddPattern(pattern))
                {
                    lits.UnGetPattern();

                    break;
                }
            }
        }

        public bool AddPattern(Pattern pattern, bool corrupt = true)
        {
            int patternLength = pattern.Items.Length;

            // Each draw above Confidence drops one item, and the first draw at or below it stops
            // the dropping; with confidence 0.75, all items are kept three times in four.
            if (corrupt)
                for (; patternLength > 0 && uniformGenerator.Next() > pattern.Confidence; patternLength--) ;

            if ((patternLength + Items.Count > expectedLength) && uniformGenerator.Next() > .5)
            {
                return false;
            }

            IEnumerable<int> subset = uniformGenerator.ChooseRandomSubset(pattern.Items.Length, patternLength);

            foreach (int i in subset)
                Items.Add(pattern.Items[i]);            

            return true;
        }

        public void Write(TextWriter writer)
        {
            foreach (Int32 i in Items)
            {
                writer.WriteLine("{0} {1}", id, i);
            }
        }

        public void Write(TextWriter writer, int sequenceId)
        {
            foreach (Int32 i in Items)
            {
                writer.WriteLine("{0} {1} {2}", sequenceId, id, i);
            }
        }
    }
}
