/*
 * Reads the command line, picks one of three data creators from the first argument, fills a
 * parameter object from the remaining option/value pairs, and constructs that creator, or prints
 * usage text when parsing fails. Main handles the mode choice; GetParametersFromArgs does the
 * option parsing shared by all modes, using type checks on the parameter object to accept
 * mode-specific options. The usage printers each build a fresh default parameter object so the
 * defaults they print match what an unparsed run would use. The order is fixed: parse, then (for
 * taxonomy) derive values, then construct.
 */
using System;
using System.Reflection;
using System.Diagnostics;

namespace SyntheticDataGenerator
{
    public class Program
    {
        // Synthetic data generator, based on the "Quest" market-basket generator

        private static void Main(string[] args)
        {
            // The version comes from the executing assembly's metadata, so the banner follows the
            // build rather than a constant in this file.
            Version v = Assembly.GetExecutingAssembly().GetName().Version;
            Console.WriteLine("SyntheticDataGenerator v{0}", v);
            Console.WriteLine();

            // Command-line arguments:
            // - lit: large-itemset creator
            // - tax: taxonomy creator
            // - seq: sequence creator

            // If no command-line argument was provided, display usage information
            string sArg = "";
            // With no arguments sArg stays empty and falls through to the default case, which
            // prints the banner and general usage.
            if (args.Length > 0)
            {
                // Only the mode word is lower-cased, so "LIT" and "lit" both work, while option
                // names later are matched case-sensitively.
                sArg = args[0].ToLower();
            }

            // Depending on the command-line, create and initialize a different synthetic data generator
            switch (sArg)
            {
                // Each case uses its own parameter type so that GetParametersFromArgs can accept
                // only the options that belong to this mode.
                case "lit":
                    // Parse command-line parameters, create transaction creator on success, else display usage
                    ParameterSets.TransactionParameters transactionParameters = new ParameterSets.TransactionParameters();
                    // A false result here means an argument did not start with "-" or no -fname
                    // value was given, and in either case only usage is shown.
                    if (GetParametersFromArgs(args, transactionParameters))
                    {
                        // The new creator is not stored, so nothing further is called on it from
                        // Main.
                        new TransactionCreator(transactionParameters);
                    }
                    else
                    {
                        DisplayTransactionCreatorUsage();
                    }
                    break;
                case "tax":
                    // Parse command-line parameters, create taxonomy creator on success, else display usage
                    ParameterSets.TaxonomyParameters taxonomyParameters = new ParameterSets.TaxonomyParameters();
                    if (GetParametersFromArgs(args, taxonomyParameters))
                    {
                        // Runs after every option has been parsed, so it works from the user's
                        // values, and before TaxonomyCreator is constructed with the parameters.
                        taxonomyParameters.CalculateValues();
                        new TaxonomyCreator(taxonomyParameters);
                    }
                    else
                    {
                        DisplayTaxonomyCreatorUsage();
                    }
                    break;
                case "seq":
                    // Parse command-line parameters, create sequence creator on success, else display usage
                    ParameterSets.SequenceParameters sequenceParameters = new ParameterSets.SequenceParameters();
                    if (GetParametersFromArgs(args, sequenceParameters))
                    {
                        new SequenceCreator(sequenceParameters);
                    }
                    else
                    {
                        DisplaySequenceCreatorUsage();
                    }
                    break;
                // Reached for an empty or unrecognised mode word, for example "foo" or no
                // arguments at all.
                default:
                    Console.WriteLine("(c) Copyright 2011 Sam Example");
                    Console.WriteLine("This program is made available under GNU General Public License (Version 2)");
                    Console.WriteLine("An open-source C# market-basket synthetic data generator based on the IBM Quest Market-Basket Synthetic Data Generator.");
                    Console.WriteLine();

                    // The process name is printed in place of a fixed executable name, so the
                    // usage line matches how the program was started.
                    Console.WriteLine("Usage: {0} lit | tax | seq [options]", Process.GetCurrentProcess().ProcessName);
                    break;
            }

            return;
        }

        // Basic information about usage of the transaction creator
        protected static void DisplayTransactionCreatorUsage()
        {
            Console.WriteLine("Transaction creator usage: {0} lit [options]", Process.GetCurrentProcess().ProcessName);
            Console.WriteLine();
            Console.WriteLine("Options:");
            // A new default object is built only so its default values can be shown; options
            // already parsed from the command line are not reflected here.
            ParameterSets.TransactionParameters transactionParameters = new ParameterSets.TransactionParameters();
            DisplayGeneralCreatorUsage(transactionParameters);
            Console.WriteLine("-ntrans [integer] : transaction count (default {0})", transactionParameters.TransactionCount);
        }

        // Basic information about usage of the taxonomy creator
        protected static void DisplayTaxonomyCreatorUsage()
        {
            Console.WriteLine("Taxonomy creator usage: {0} tax [options]", Process.GetCurrentProcess().ProcessName);
            Console.WriteLine();
            Console.WriteLine("Options:");
            ParameterSets.TaxonomyParameters taxonomyParameters = new ParameterSets.TaxonomyParameters();
            DisplayGeneralCreatorUsage(taxonomyParameters);
            // Only the taxonomy mode accepts these four options; given to another mode they are
            // reported as errors by GetParametersFromArgs.
            Console.WriteLine("-nroots [integer] : number of roots (default {0})", taxonomyParameters.RootCount);
            Console.WriteLine("-nlevels [double] : number of levels (default {0})", taxonomyParameters.AverageLevelCount);
            Console.WriteLine("-fanout [double] : fanout degree (default {0})", taxonomyParameters.Fanout);
            Console.WriteLine("-depth [double] : taxonomy depth ratio (default {0})", taxonomyParameters.DepthRatio);
        }

        // Basic information about usage of the sequence creator
        protected static void DisplaySequenceCreatorUsage()
        {
            Console.WriteLine("Sequence creator usage: {0} seq [options]", Process.GetCurrentProcess().ProcessName);
            Console.WriteLine();
            Console.WriteLine("Options:");
            ParameterSets.SequenceParameters sequenceParameters = new ParameterSets.SequenceParameters();
            DisplayGeneralCreatorUsage(sequenceParameters);
            // Both -ncust and -nseq set SequenceCount, which is why the alias is shown in
            // parentheses.
            Console.WriteLine("-ncust [integer] : number of customers / sequences (-nseq) (default {0})", sequenceParameters.SequenceCount);
            Console.WriteLine("-slen [double] : average sequence length (default {0})", sequenceParameters.AverageSequenceLength);
            Console.WriteLine("-seq.npats [integer] : sequence pattern count (default {0})", sequenceParameters.LSeqParameters.PatternCount);
            Console.WriteLine("-seq.patlen [double] : sequence average pattern length (default {0})", sequenceParameters.LSeqParameters.AverageLength);
            Console.WriteLine("-seq.corr [double] : sequence correlation (default {0})", sequenceParameters.LSeqParameters.Correlation);
            Console.WriteLine("-seq.conf [double] : sequence confidence (default {0})", sequenceParameters.LSeqParameters.Confidence);
            Console.WriteLine("-flat [boolean] : write sequences in flat format (default {0})", sequenceParameters.FlatSequences);
        }

        // Display a message indicating that a parameter supplied to a creator was invalid
        protected static void DisplayInvalidParameterError(string parameterName)
        {
            // Printing this error does not stop parsing; callers continue with the next argument
            // or end the loop themselves.
            Console.WriteLine("Error in parameter \"{0}\"", parameterName);
        }

        // Parse the command-line arguments into common generator parameters that may be expanded in the derived classes
        protected static bool GetParametersFromArgs(string[] args, ParameterSets.CreatorParameters parameters)
        {
            // Starts at 1 because args[0] is the mode word already handled by Main. The index also
            // advances inside the loop, since every option consumes the following argument as its
            // value.
            for (int i = 1; i < args.Length; i++)
            {
                string sArg = args[i];

                // For example "lit -fname out -ntrans 500" reads "-fname" at 1 and "out" at 2,
                // then "-ntrans" at 3 and "500" at 4, and the loop ends at 5.
                if (sArg.StartsWith("-"))
                {
                    i++;
                    // An option given as the last argument, such as "lit -fname", has no value;
                    // the error is shown, the loop ends, and the result then depends only on
                    // whether BaseFilename is non-empty.
                    if (i >= args.Length)
                    {
                        DisplayInvalidParameterError(sArg);
                        break;
                    }
                    string sData = args[i];

                    // This switch is case-sensitive and sees the option exactly as typed, so
                    // "-FNAME" reaches the default case.
                    switch (sArg)
                    {
                        // General generator parameters
                        case "-fname":
                            parameters.BaseFilename = sData;
                            break;
                        case "-tlen":
                            // double.Parse and int.Parse throw on text they cannot read, which is
                            // not caught here, and double.Parse reads the decimal separator
                            // according to the current culture.
                            parameters.AverageTransactionLength = double.Parse(sData);
                            break;
                        case "-nitems":
                            parameters.ItemCount = int.Parse(sData);
                            break;
                        case "-randseed":
                            parameters.MasterSeed = int.Parse(sData);
                            // Positive seeds are replaced by 0 with a warning, so the stored seed
                            // is always zero or negative; for example "-randseed 7" stores 0.
                            if (parameters.MasterSeed > 0)
                            {
                                parameters.MasterSeed = 0;
                                Console.WriteLine("Warning: randseed must be negative, or zero");
                            }
                            break;

                        // Literal pattern set parameters
                        case "-lit.npats":
                        // Each pair of cases is a long and short spelling for the same field, so
                        // either form sets the same value and the later one on the command line
                        // wins.
                        case "-npats":
                            parameters.LisParameters.PatternCount = int.Parse(sData);
                            break;
                        case "-lit.patlen":
                        case "-patlen":
                            parameters.LisParameters.AverageLength = double.Parse(sData);
                            break;
                        case "-lit.corr":
                        case "-corr":
                            parameters.LisParameters.Correlation = double.Parse(sData);
                            break;
                        case "-lit.conf":
                        case "-conf":
                            parameters.LisParameters.Confidence = double.Parse(sData);
                            break;

                        // Transaction-specific parameters
                        case "-ntrans":
                            // Mode-specific options are checked against the runtime type of the
                            // parameter object; a mismatch reports an error and leaves the value
                            // unused, while parsing goes on.
                            if (parameters is ParameterSets.TransactionParameters)
                                ((ParameterSets.TransactionParameters)parameters).TransactionCount = int.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;

                        // Taxonomy-specific parameters
                        case "-nroots":
                            if (parameters is ParameterSets.TaxonomyParameters)
                                ((ParameterSets.TaxonomyParameters)parameters).RootCount = int.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-nlevels":
                            if (parameters is ParameterSets.TaxonomyParameters)
                                ((ParameterSets.TaxonomyParameters)parameters).AverageLevelCount = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-fanout":
                            if (parameters is ParameterSets.TaxonomyParameters)
                                ((ParameterSets.TaxonomyParameters)parameters).Fanout = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-depth":
                            if (parameters is ParameterSets.TaxonomyParameters)
                                ((ParameterSets.TaxonomyParameters)parameters).DepthRatio = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;

                        // Sequence-specific parameters
                        case "-ncust":
                        case "-nseq":
                            if (parameters is ParameterSets.SequenceParameters)
                                ((ParameterSets.SequenceParameters)parameters).SequenceCount = int.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-slen":
                            if (parameters is ParameterSets.SequenceParameters)
                                ((ParameterSets.SequenceParameters)parameters).AverageSequenceLength = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-seq.npats":
                            if (parameters is ParameterSets.SequenceParameters)
                                ((ParameterSets.SequenceParameters)parameters).LSeqParameters.PatternCount = int.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-seq.patlen":
                            if (parameters is ParameterSets.SequenceParameters)
                                ((ParameterSets.SequenceParameters)parameters).LSeqParameters.AverageLength = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-seq.corr":
                            if (parameters is ParameterSets.SequenceParameters)
                                ((ParameterSets.SequenceParameters)parameters).LSeqParameters.Correlation = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-seq.conf":
                            if (parameters is ParameterSets.SequenceParameters)
                                ((ParameterSets.SequenceParameters)parameters).LSeqParameters.Confidence = double.Parse(sData);
                            else DisplayInvalidParameterError(sArg);
                            break;
                        case "-flat":
                            if (parameters is ParameterSets.SequenceParameters)
                            {
                                bool b = false;
                                // TryParse accepts only "true" or "false" in any letter case;
                                // anything else, such as "1" or "yes", leaves b false, so flat
                                // output is turned off without an error.
                                Boolean.TryParse(sData, out b);
                                ((ParameterSets.SequenceParameters)parameters).FlatSequences = b;
                            }
                            else DisplayInvalidParameterError(sArg);
                            break;

                        // Unknown options are reported but their value has already been consumed,
                        // so the next option is still read in step.
                        default:
                            DisplayInvalidParameterError(sArg);
                            break;
                    }
                }
                else
                    return false;
            }

            // -fname is the only required option: parsing succeeds only when BaseFilename ends up
            // non-empty, even if other options produced errors.
            return parameters.BaseFilename.Length > 0;
        }

        // General parameter usage information
        protected static void DisplayGeneralCreatorUsage(ParameterSets.CreatorParameters parameters)
        {
            // Shared by all three usage printers; the defaults shown are read from whichever
            // parameter object the caller passes.
            Console.WriteLine("-fname [filename] : base file name");
            Console.WriteLine("-tlen [double] : average transaction length (default {0})", parameters.AverageTransactionLength);
            Console.WriteLine("-nitems [integer] : item count (default {0})", parameters.ItemCount);
            Console.WriteLine("-randseed [integer] : master random seed, must be <= 0 (default {0})", parameters.MasterSeed);
            Console.WriteLine("-lit.npats [integer] : large item set pattern count (default {0})", parameters.LisParameters.PatternCount);
            Console.WriteLine("-lit.patlen [double] : large item set average pattern length (default {0})", parameters.LisParameters.AverageLength);
            Console.WriteLine("-lit.corr [double] : large item set correlation (-corr) (default {0})", parameters.LisParameters.Correlation);
            Console.WriteLine("-lit.conf [double] : large item set confidence (-conf) (default {0})", parameters.LisParameters.Confidence);
        }
    }
}
