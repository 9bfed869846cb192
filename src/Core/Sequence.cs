using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using SyntheticDataGenerator.Generators;

namespace SyntheticDataGenerator.Core
{
    // Transaction sequence provides helper functions for the generation of customer transactions (in the context of sequences)

    public class Sequence
    {
        // Randomizer
        protected static UniformGenerator uniformGenerator = new UniformGenerator();

        /// <summary>
        /// Customer id, written on every transaction line of this sequence.
        /// </summary>
        protected int id;
        protected int sequenceLength;
        protected int transactionLength;

        protected int itemCount;
        protected List<Transaction> transactionList;

        // Make a new sequence of the specified length from the selected pattern set
        public Sequence(int id, PatternSetIterator patternSetIterator, PatternSet liPatternSet, int sequenceLength, int transactionLength)
        {
            // Store parameters
            this.id = id;
            this.sequenceLength = sequenceLength;
            this.transactionLength = transactionLength;

            // Initialise remaining bits and pieces
            itemCount = 0;
            transactionList = new List<Transaction>();

            // There is one slot per time step; null marks a step with no transaction, and Write
            // and WriteFlat skip such slots.
            for (int i = 0; i < sequenceLength; i++)
            {
                transactionList.Add(null);
            }

            // Patterns are drawn until the item target sequenceLength * transactionLength is met;
            // for example 10 steps of 2.5 items each, stored as ints, means a target of 20.
            while (itemCount < sequenceLength * transactionLength)
            {
                Pattern pattern = patternSetIterator.GetPattern();

                if (!AddPattern(pattern, liPatternSet))
                {
                    // The rejected pattern goes back to the iterator so the next customer draws it
                    // first and it is not lost.
                    patternSetIterator.UnGetPattern(); // Didn't add this pattern, put it back for the next customer
                    break; // Don't continue creating transactions if the current pattern couldn't be included
                }
            }
        }

        // Adds a random subset of the specified pattern to the current sequence
        protected bool AddPattern(Pattern pattern, PatternSet litsPatternSet)
        {
            // If the confidence test passes, keep the entire pattern
            bool noisePattern = uniformGenerator.Next() > pattern.Confidence;

            // otherwise, each item is dropped with probability (1 - pattern.Confidence)
            int sequencePatternLength = pattern.Items.Length;
            if (noisePattern)
            {
                // A noise pattern keeps a random number of items: each failed draw drops one, and
                // the first successful draw stops the loop, so the kept length is roughly
                // geometric and can reach zero.
                for (; sequencePatternLength > 0 && uniformGenerator.Next() > pattern.Confidence; sequencePatternLength--)
                {
                }
            }

            // Every item was dropped
            if (sequencePatternLength == 0)
            {
                // Dropping every item still counts as a success, so the caller keeps drawing
                // patterns.
                return (true);
            }

            // Use partial Fisher-Yates shuffle to choose random subset from all available items
            int[] shuffleArray = uniformGenerator.ChooseRandomSubset(pattern.Items.Length, sequencePatternLength).ToArray();

            // Get the actual (unshuffled) patterns (freqItemPatterns) from the chosen pattern set
            int freqPatternLength = 0;
            foreach (int index in shuffleArray)
            {
                // Each item of a sequence pattern indexes a pattern in the large itemset set, so
                // the items actually added are the sum of the lengths of those patterns.
                freqPatternLength += litsPatternSet.GetPattern(pattern.Items[index]).Items.Length;
            }

            // The pattern that has been requested is too large (can't fit into a customer sequence, even if the whole transaction is empty)
            // or adding it to this customer sequence will leave the customer sequence overfilled, and (approx 50%)
            // of the time, we should fill the remaining customer sequence length with others transactions from the list
            if (((sequencePatternLength > sequenceLength) || (freqPatternLength + itemCount > sequenceLength * transactionLength)) && (uniformGenerator.Next() > 0.5))
            {
                // Even when the pattern does not fit it is accepted half of the time, so sequences
                // can overrun their item target.
                return (false);
            }
    
            // Grow transaction array if not large enough (fill the new spaces with empty transactions)
            while (transactionList.Count < sequencePatternLength)
            {
                transactionList.Add(null);
            }

            int[] chooseArray = null;
            // With no spare steps, the elements go into consecutive slots starting at 0 and no
            // random choice is made.
            if (sequenceLength > sequencePatternLength)
            {
                // Choose the slots in the transaction array we put the pattern in
                chooseArray = uniformGenerator.ChooseRandomSubset(sequenceLength, sequencePatternLength).ToArray();
            }

            // Add the actual (unshuffled) items in this pattern to the transactions

            for (int i = 0; i < sequencePatternLength; i++)
            {
                int index = i;
                if (chooseArray != null)
                {
                    index = chooseArray[i];
                }
                if (transactionList[index] == null)
                {
                    transactionList[index] = new Transaction(transactionLength);
                }

                // Remember how many items we had before adding (so we can calculate how many were added)
                int oldCount = transactionList[index].Items.Count;
                transactionList[index].AddPattern(litsPatternSet.GetPattern(pattern.Items[shuffleArray[i]]), noisePattern);
                // Transaction.AddPattern may drop duplicates, so the growth in the item count is
                // measured rather than assumed.
                itemCount += transactionList[index].Items.Count - oldCount; // Calculate how many items were added (don't just add sequencePatternLength, as it contained duplicates that were removed from the transaction
            }

            return (true);
        }

        // Writes a customer sequence (transaction slots for each time-step)
        public void Write(TextWriter writer)
        {
            for (int i = 0; i < transactionList.Count; i++)
            {
                if (transactionList[i] != null) // Skip empty transaction slots
                {
                    transactionList[i].Write(writer, id);
                }
            }
        }

        // Write sequence in flat format (one big transaction)
        public void WriteFlat(TextWriter writer)
        {
            // Output looks like "1, 5; 3, 8": semicolons separate transactions and commas separate
            // items, and empty or null slots produce nothing.
            bool first = true;

            // Write all transactions on one line, separated by semicolons
            foreach (Transaction transaction in transactionList)
            {
                if (transaction != null)
                {
                    if (transaction.Items.Count > 0)
                    {
                        if (!first)
                        {
                            writer.Write("; ");
                        }

                        // Write the items of this transaction
                        bool firstItem = true;
                        foreach (int item in transaction.Items)
                        {
                            if (!firstItem)
                            {
                                writer.Write(", ");
                            }
                            writer.Write(item);
                            firstItem = false;
                        }

                        first = false;
                    }
                }
            }

            // End current sequence
            writer.WriteLine();
        }
    }
}
