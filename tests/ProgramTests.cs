/*
 * Runs the built program as a separate dotnet process from a private copy of its dll and runtime
 * config, then inspects the key file beside that copy. Each test gets fresh temporary directories,
 * so the runs within one test toggle the key: the first creates it, matching a stored expected
 * file, and the next removes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace CreateDeleteBIOSKey.Tests
{
    public class ProgramTests : IDisposable
    {
        readonly string programDirectory = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// A separate working directory lets a test show that the program writes nothing relative
        /// to its current directory.
        /// </summary>
        readonly string workingDirectory = Directory.CreateTempSubdirectory().FullName;
        string KeyPath => Path.Combine(programDirectory, "BIOSKey.key");

        public ProgramTests()
        {
            // Copying gives the program its own location, so the key lands here rather than in the
            // build output.
            foreach (string name in new[] { "CreateDeleteBIOSKey.dll", "CreateDeleteBIOSKey.runtimeconfig.json" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, name), Path.Combine(programDirectory, name));
        }

        public void Dispose()
        {
            Directory.Delete(programDirectory, true);
            Directory.Delete(workingDirectory, true);
        }

        // Starts the copied program as its own process, from a working directory of its own.
        void Run()
        {
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = workingDirectory };
            start.ArgumentList.Add(Path.Combine(programDirectory, "CreateDeleteBIOSKey.dll"));
            using Process process = Process.Start(start);
            process.WaitForExit();
            // A non-zero exit fails the test before any file checks.
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void FirstRunWritesTheKeyBesideTheProgram()
        {
            Run();
            Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "expected", "BIOSKey.key")), File.ReadAllBytes(KeyPath));
            Assert.Empty(Directory.GetFileSystemEntries(workingDirectory));
        }

        [Fact]
        public void SecondRunDeletesTheKey()
        {
            Run();
            Assert.True(File.Exists(KeyPath));
            Run();
            Assert.False(File.Exists(KeyPath));
        }

        [Fact]
        public void NameDifferingOnlyInCaseCountsAsPresent()
        {
            // With only an uppercase-named file present, the run must take the delete path, so the
            // exact-case key must still be absent afterwards.
            File.WriteAllText(Path.Combine(programDirectory, "BIOSKEY.KEY"), "");
            Run();
            Assert.False(File.Exists(KeyPath));
        }
    }
}
