/*
 * Generates the same seeded customer sequences in plain and flat form and checks, customer by
 * customer, that both hold the same items and the same number of transactions.
 */
using System.Linq;
using Xunit;

namespace SyntheticDataGenerator.Tests
{
    public class SequenceTests : ProgramRunner
    {
        [Fact]
        public void PlainAndFlatFormsHoldTheSameItemsForEachCustomer()
        {
            // -slen 4 with a seed whose patterns run longer than some sequences
            const string arguments = "-ncust 5 -nitems 40 -npats 20 -seq.npats 10 -slen 4 -tlen 2 -randseed -7";
            Run("seq -fname s " + arguments);
            Run("seq -fname f -flat true " + arguments);

            string[] flat = Lines("f.sequences");
            int[][] plain = Fields("s.sequences");
            for (int customer = 1; customer <= 5; customer++)
            {
                // A flat line lists one customer's transactions split by "; ", with items split by
                // ", ".
                string[] flatTransactions = flat[customer - 1].Split("; ");
                int[][] plainLines = plain.Where(fields => fields[0] == customer).ToArray();

                Assert.Equal(flatTransactions.SelectMany(t => t.Split(", ")).Select(int.Parse).OrderBy(i => i),
                    plainLines.Select(fields => fields[2]).OrderBy(i => i));
                // Distinct transaction ids in the plain lines count that customer's transactions.
                Assert.Equal(flatTransactions.Length, plainLines.Select(fields => fields[1]).Distinct().Count());
            }
        }
    }
}
