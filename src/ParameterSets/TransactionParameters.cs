using System.IO;

namespace SyntheticDataGenerator.ParameterSets
{
    /// <summary>
    /// Contains the parameters for the generation of transactions.
    /// </summary>
    public class CreatorParameters
    {
        #region data members

        /// <summary>
        /// The parameters for the pattern set used to create
        /// transactions.
        /// </summary>
        public PatternParameters LisParameters { get; set; }

        /// <summary>
        /// The base filename for writing the generated data.
        /// </summary>
        public string BaseFilename { get; set; }

        /// <summary>
        /// The value to use to set the master seed for the
        /// random number generator.
        /// 0 indicates no seed.
        /// </summary>
        public int MasterSeed { get; set; }

        #endregion

        #region properties

        /// <summary>
        /// The average number of items in a transaction.
        /// </summary>
        public double AverageTransactionLength { get; set; }


        /// <summary>
        /// The number of items.
        /// </summary>
        public int ItemCount { get; set; }


        #endregion


        #region constructors

        /// <summary>
        /// Creates a new instance of a Parameters object with default values.
        /// </summary>
        public CreatorParameters()
        {
            // MasterSeed 0 means no seed is set. The creators shown apply only negative seeds.
            LisParameters = new PatternParameters();
            BaseFilename = "";
            MasterSeed = 0;
        }

        #endregion

        #region methods

        /// <summary>
        /// Writes this parameter object. 
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void Write(TextWriter writer)
        {
            // This text becomes the .config file, so the field names here are the recorded
            // settings of a run.
            writer.WriteLine("AverageTransactionLength={0}, ItemCount={1}", AverageTransactionLength, ItemCount);
            writer.WriteLine("Filename=\"{0}\", RandSeed={1}", BaseFilename, MasterSeed);
            writer.WriteLine("Large Item Set Patterns:");
            LisParameters.Write(writer);
        }

        /// <summary>
        /// Writes the parameters to the specified file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void WriteToFile(string filename)
        {
            // File.CreateText replaces any existing file with the same name.
            StreamWriter writer = File.CreateText(filename);
            Write(writer);
            writer.Close();
        }
        #endregion

    }
}

namespace SyntheticDataGenerator.ParameterSets
{
    /// <summary>
    /// Contains the parameters for the generation of transactions.
    /// </summary>
    public class TransactionParameters : CreatorParameters
    {
        #region data members

        /// <summary>
        /// The number of transactions to generate.
        /// </summary>
        public int TransactionCount { get; set; }

        #endregion

        #region constructors

        /// <summary>
        /// Creates a new instance of a Parameters object with default values.
        /// </summary>
        public TransactionParameters()
        {
            // Defaults: one million transactions with about 10 items each, drawn over 100000
            // items.
            TransactionCount = 1000000;
            AverageTransactionLength = 10;
            ItemCount = 100000;
        }

        #endregion

        #region methods

        /// <summary>
        /// Writes this parameter object. 
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(TextWriter writer)
        {
            writer.WriteLine("TransactionCount={0}", TransactionCount);
            // The derived lines are written first, then the shared lines.
            base.Write(writer);
        }
    
        #endregion
    }
}
