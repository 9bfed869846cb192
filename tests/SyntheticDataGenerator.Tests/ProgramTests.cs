/*
 * Runs each mode through a fresh process and checks the files left in the test's folder and the
 * printed text. Record files are read back as numbers to check field counts and ranges, and option
 * handling is checked against lines of the written config file. Runs that only show usage must
 * leave the folder empty.
 */
using Xunit;

namespace SyntheticDataGenerator.Tests
{
    /// <summary>
    /// Each mode run as a user starts it, through the program's own Main.
    /// </summary>
    public class ProgramTests : ProgramRunner
    {
        /// <summary>
        /// Kept small so each run finishes quickly; the item ranges asserted below follow from
        /// -nitems 50.
        /// </summary>
        private const string Small = "-ntrans 20 -nitems 50 -npats 10";

        #region jobs

        [Fact]
        public void NoModeAndUnknownModeShowBannerAndUsage()
        {
            // An empty argument string starts the program with no arguments at all, and mine is
            // not one of the three modes.
            foreach (string arguments in new[] { "", "mine" })
            {
                string output = Run(arguments);

                Assert.StartsWith("SyntheticDataGenerator v", output);
                Assert.Contains("Usage: ", output);
                Assert.Contains(" lit | tax | seq [options]", output);
            }
            Assert.Empty(Files());
        }

        [Fact]
        public void LitWritesTransactionsFromItsItems()
        {
            Run("lit -fname l " + Small);

            Assert.Equal(new[] { "l.config", "l.patterns", "l.transactions" }, Files());
            Assert.Contains("TransactionCount=20", Lines("l.config"));
            int[][] transactions = Fields("l.transactions");
            Assert.NotEmpty(transactions);
            foreach (int[] fields in transactions)
            {
                // Each transaction line holds two numbers, the second an item id, which with
                // -nitems 50 must lie in 0 to 49.
                Assert.Equal(2, fields.Length);
                Assert.InRange(fields[1], 0, 49);
            }
        }

        [Fact]
        public void TaxWritesTaxonomyWithParentsBeforeChildren()
        {
            Run("tax -fname t -nroots 5 " + Small);

            Assert.Equal(new[] { "t.config", "t.patterns", "t.taxonomy", "t.transactions" }, Files());
            int[][] taxonomy = Fields("t.taxonomy");
            // With 50 items and 5 roots, 45 items are not roots, one line each, and each names a
            // smaller-numbered parent.
            Assert.Equal(45, taxonomy.Length);
            foreach (int[] fields in taxonomy)
                Assert.True(fields[1] < fields[0], string.Join(" ", fields));
            Assert.NotEmpty(Lines("t.transactions"));

            Run("tax -fname r -nroots 0 -nlevels 3 -fanout 5 -nitems 1000 -ntrans 20 -npats 10");

            // With roots missing they are derived: 1000 / (1 + 5^(3 - 1)) is 1000 / 26, about
            // 38.5, cut to 38.
            Assert.Contains("RootCount=38, LevelCount=3, FanOut=5, DepthRatio = 1", Lines("r.config"));

            // one root whose first items have one child each
            string output = Run("tax -fname c -nroots 1 -fanout 1.2 -nitems 50 -ntrans 20 -npats 10 -randseed -3");

            // Run returns stderr too, so a crash while building this narrow taxonomy would show
            // here.
            Assert.DoesNotContain("Stack overflow", output);
            Assert.NotEmpty(Lines("c.transactions"));
        }

        [Fact]
        public void SeqWritesCustomerSequencesPlainAndFlat()
        {
            const string arguments = "-ncust 5 -nitems 40 -npats 20 -seq.npats 10 -slen 4 -tlen 2";
            Run("seq -fname s " + arguments);

            Assert.Equal(new[] { "s.config", "s.lit.patterns", "s.seq.patterns", "s.sequences" }, Files());
            int[][] sequences = Fields("s.sequences");
            Assert.NotEmpty(sequences);
            foreach (int[] fields in sequences)
            {
                // Plain lines are customer, transaction, item; customers run 1 to -ncust and items
                // 0 to -nitems minus one.
                Assert.Equal(3, fields.Length);
                Assert.InRange(fields[0], 1, 5);
                Assert.InRange(fields[2], 0, 39);
            }

            Run("seq -fname f -flat true " + arguments);

            Assert.Equal(5, Lines("f.sequences").Length);
        }

        [Fact]
        public void ModeWithoutFnameOrWithBareValueShowsItsUsage()
        {
            Assert.Contains("Transaction creator usage: ", Run("lit " + Small));
            Assert.Contains("Sequence creator usage: ", Run("seq -ncust 5"));
            // A bare value with no option name before it is rejected like a missing -fname.
            Assert.Contains("Taxonomy creator usage: ", Run("tax -fname t stray " + Small));
            Assert.Empty(Files());
        }

        [Fact]
        public void NegativeRandseedRepeatsRun()
        {
            Run("lit -fname a -randseed -5 " + Small);
            Run("lit -fname b -randseed -5 " + Small);

            Assert.Equal(Lines("a.patterns"), Lines("b.patterns"));
            Assert.Equal(Lines("a.transactions"), Lines("b.transactions"));
        }

        #endregion

        #region options

        [Fact]
        public void OptionsTakeAliasesResetPositiveSeedAndSkipOtherModes()
        {
            string output = Run("lit -fname o -ntrans 5 -nitems 30 -npats 7 -randseed 9 -ncust 4");

            // A positive seed is replaced by 0 with a warning, and -ncust, which lit does not
            // take, is reported without stopping the run.
            Assert.Contains("Warning: randseed must be negative, or zero", output);
            Assert.Contains("Error in parameter \"-ncust\"", output);
            string[] config = Lines("o.config");
            Assert.Contains("Filename=\"o\", RandSeed=0", config);
            Assert.Contains(config, line => line.StartsWith("PatternCount=7,"));
            Assert.Equal(new[] { "o.config", "o.patterns", "o.transactions" }, Files());
        }

        [Fact]
        public void OptionGivenLastWithoutValueEndsParsing()
        {
            string output = Run("lit -ntrans 5 -nitems 30 -npats 7 -fname");

            Assert.Contains("Error in parameter \"-fname\"", output);
            Assert.Contains("Transaction creator usage: ", output);
            Assert.Empty(Files());

            // An option with no value at the end is reported, yet with -fname given the run goes
            // on and -tlen keeps the value 10 shown in the config.
            output = Run("lit -fname e -ntrans 5 -nitems 30 -npats 7 -tlen");

            Assert.Contains("Error in parameter \"-tlen\"", output);
            Assert.Contains("AverageTransactionLength=10, ItemCount=30", Lines("e.config"));
        }

        [Fact]
        public void TaxonomyShapeOptionsTakeFractions()
        {
            string output = Run("tax -fname t -nitems 200 -nroots 0 -nlevels 2.5 -fanout 2.5 -depth 0.5 -ntrans 5 -npats 5");

            Assert.DoesNotContain("Exception", output);
            // Roots are derived from fractional levels and fanout: 200 / (1 + 2.5^1.5) is 200 /
            // 4.95, about 40.4, cut to 40.
            Assert.Contains("RootCount=40, LevelCount=2.5, FanOut=2.5, DepthRatio = 0.5", Lines("t.config"));
        }

        #endregion
    }
}
