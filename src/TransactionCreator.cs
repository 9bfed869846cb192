/*
 * Writes a configuration file, builds a pattern set over ItemCount items and writes it to
 * .patterns, then creates TransactionCount transactions from one shared iterator and writes them
 * to .transactions as id-item lines.
 */
using System;
using System.IO;
using SyntheticDataGenerator.Core;
using SyntheticDataGenerator.Generators;
using SyntheticDataGenerator.ParameterSets;

namespace SyntheticDataGenerator
{
    public class TransactionCreator
    {
        public TransactionCreator(TransactionParameters parameters)
        {
            Console.WriteLine("Creating transactions:");

            parameters.Write(Console.Out);

            parameters.WriteToFile(parameters.BaseFilename + ".config");

            // initialize seed
            if (parameters.MasterSeed < 0)
                SeedGenerator.SetMasterSeed(parameters.MasterSeed);

            // generate the pattern set
            PatternSet patternSet = new PatternSet(parameters.ItemCount, parameters.LisParameters);

            PoissonGenerator poisson = new PoissonGenerator(parameters.AverageTransactionLength - 1);

            StreamWriter patwriter = File.CreateText(parameters.BaseFilename + ".patterns");
            patternSet.Write(patwriter);
            patwriter.Close();

            StreamWriter twriter = File.CreateText(parameters.BaseFilename + ".transactions");

            // One iterator serves every transaction, so a pattern put back when one transaction
            // fills up becomes the first pattern of the next.
            PatternSetIterator patIterator = new PatternSetIterator(patternSet);

            for (int i = 0; i < parameters.TransactionCount; i++)
            {
                // The target length is at least 1, because the Poisson mean is one below the
                // average and 1 is added back.
                Transaction trans = new Transaction(patIterator, poisson.NextInt() + 1);

                trans.Write(twriter);
            }

            twriter.Close();
        }
    }
}
