using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SyntheticDataGenerator.Tests
{
    /// <summary>
    /// Starts the built program as its own process, so that the generators' static seeds and the
    /// transaction ids start afresh in every run, and gives each test its own temporary folder.
    /// </summary>
    public abstract class ProgramRunner : IDisposable
    {
        protected readonly string folder = Directory.CreateTempSubdirectory("sdg-tests-").FullName;

        /// <summary>
        /// Runs the program in the test's folder with arguments split on spaces, as a shell would,
        /// and returns what it printed.
        /// </summary>
        protected string Run(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = folder,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.ArgumentList.Add(typeof(Program).Assembly.Location);
            foreach (string argument in arguments.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                info.ArgumentList.Add(argument);

            using Process process = Process.Start(info);
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }

        protected string[] Lines(string filename)
        {
            return File.ReadAllLines(Path.Combine(folder, filename));
        }

        /// <summary>
        /// The numbers of each line of a file written one record a line, split on spaces.
        /// </summary>
        protected int[][] Fields(string filename)
        {
            return Lines(filename).Select(line => line.Split(' ').Select(int.Parse).ToArray()).ToArray();
        }

        protected string[] Files()
        {
            string[] names = Directory.GetFiles(folder);
            for (int i = 0; i < names.Length; i++)
                names[i] = Path.GetFileName(names[i]);
            Array.Sort(names, StringComparer.Ordinal);
            return names;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }
    }
}
