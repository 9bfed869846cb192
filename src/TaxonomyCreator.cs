/*
 * Writes a configuration file, builds a taxonomy and writes its item-parent pairs to .taxonomy,
 * then builds a taxonomy-aware pattern set over ItemCount items and writes it to .patterns. Last,
 * it emits TransactionCount transactions to .transactions, one id-item line per item.
 */
using System;
using System.IO;
using SyntheticDataGenerator.Core;
using SyntheticDataGenerator.Generators;
using SyntheticDataGenerator.ParameterSets;

namespace SyntheticDataGenerator
{
    public class TaxonomyCreator
    {
        public TaxonomyCreator(TaxonomyParameters parameters)
        {
            Console.WriteLine("Creating taxonomy:");

            parameters.Write(Console.Out);

            parameters.WriteToFile(parameters.BaseFilename + ".config");

            // initialize seed
            if (parameters.MasterSeed < 0)
                SeedGenerator.SetMasterSeed(parameters.MasterSeed);

            // create taxonomy
            Taxonomy taxonomy = new Taxonomy(parameters.ItemCount,parameters.RootCount, 
                parameters.Fanout, parameters.DepthRatio);

            StreamWriter taxwriter = File.CreateText(parameters.BaseFilename + ".taxonomy");
            taxonomy.Write(taxwriter);
            taxwriter.Close();

            // generate the pattern set
            PoissonGenerator poisson = new PoissonGenerator(parameters.AverageTransactionLength - 1);

            // Every UniformGenerator takes the next seed from SeedGenerator, and the Poisson
            // generator above took its seed first, so reordering these constructions changes the
            // output for a fixed MasterSeed.
            TaxonomyPatternSet patternSet = new TaxonomyPatternSet(parameters.ItemCount, parameters.LisParameters, taxonomy);

            StreamWriter patwriter = File.CreateText(parameters.BaseFilename + ".patterns");
            patternSet.Write(patwriter);
            patwriter.Close();

            StreamWriter twriter = File.CreateText(parameters.BaseFilename + ".transactions");

            PatternSetIterator patIterator = new PatternSetIterator(patternSet);

            for (int i = 0; i < parameters.TransactionCount; i++)
            {
                // The target length is a Poisson value with mean AverageTransactionLength - 1,
                // plus 1, so it is at least 1.
                Transaction trans = new Transaction(patIterator, poisson.NextInt() + 1);

                trans.Write(twriter);
            }

            twriter.Close();
        }
    }
}
