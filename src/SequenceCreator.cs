/*
 * Writes a configuration file, then builds two pattern sets: one over an item set sized by the
 * large-itemset pattern count, and one over ItemCount items, writing each to a .patterns file. It
 * then creates SequenceCount sequences from an iterator over the first set, the second set and
 * Poisson lengths, and writes them to the .sequences file, flat when FlatSequences is set.
 */
using System;
using System.IO;
using SyntheticDataGenerator.Core;
using SyntheticDataGenerator.Generators;
using SyntheticDataGenerator.ParameterSets;

namespace SyntheticDataGenerator
{
    public class SequenceCreator
    {
        public SequenceCreator(SequenceParameters parameters)
        {
            string sequenceFilename = parameters.BaseFilename + ".sequences";
            string litFilename = parameters.BaseFilename + ".lit";
            string seqFilename = parameters.BaseFilename + ".seq";

            Console.WriteLine("Creating sequences:");

            parameters.Write(Console.Out);

            // The configuration is written before seeding; only a negative MasterSeed replaces the
            // master generator, so zero or positive values keep the master seed drawn from
            // System.Random.
            parameters.WriteToFile(parameters.BaseFilename + ".config");

            // initialize seed
            if (parameters.MasterSeed < 0)
                SeedGenerator.SetMasterSeed(parameters.MasterSeed);

            // generate the sequence pattern set
            PatternSet sequencePatternSet = new PatternSet(parameters.LisParameters.PatternCount, parameters.LSeqParameters);

            StreamWriter patwriter = File.CreateText(seqFilename + ".patterns");
            sequencePatternSet.Write(patwriter);
            patwriter.Close();

            // generate the item id set
            PatternSet litPatternSet = new PatternSet(parameters.ItemCount, parameters.LisParameters);

            StreamWriter litpatwriter = File.CreateText(litFilename + ".patterns");
            litPatternSet.Write(litpatwriter);
            litpatwriter.Close();

            PatternSetIterator patIterator = new PatternSetIterator(sequencePatternSet);

            // Each Poisson mean is one below its average, and NextInt() + 1 adds it back, so
            // lengths are at least 1; with AverageSequenceLength 10, the mean is 9 and the lengths
            // average about 10.
            PoissonGenerator poisson = new PoissonGenerator(parameters.AverageSequenceLength - 1);
            PoissonGenerator tlenPoisson = new PoissonGenerator(parameters.AverageTransactionLength - 1);

            StreamWriter writer = File.CreateText(sequenceFilename);

            for (int i = 0; i < parameters.SequenceCount; i++)
            {
                // Sequence ids start at 1, while the loop counter starts at 0.
                Sequence sequence = new Sequence(i + 1, patIterator, litPatternSet, poisson.NextInt() + 1, tlenPoisson.NextInt() + 1);

                if(parameters.FlatSequences)
                    sequence.WriteFlat(writer);
                else 
                    sequence.Write(writer);
            }

            writer.Close();
        }
    }
}
