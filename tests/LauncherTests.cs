/*
 * Each test gets its own temporary root: the constructor points ProgramFiles, HOME and
 * XDG_CONFIG_HOME at it, and Dispose restores the saved values and deletes it. Install writes fake
 * executables under root/Autodesk/<folder> as shell scripts that record their arguments.
 * ArgumentsSavedBy waits for that record, so a test can check which installation a launcher from
 * GetAppLauncher started and with which arguments.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Brimeto.Launcher;
using Xunit;

namespace PSED.Tests
{
    /// <summary>
    /// Each test points the folders that the launcher searches at a folder of its own.
    /// </summary>
    public class LauncherTests : IDisposable
    {
        private static readonly string[] Variables = { "ProgramFiles", "HOME", "XDG_CONFIG_HOME" };
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the values from
        /// before the test overwrote them.
        /// </summary>
        private readonly string[] saved = Array.ConvertAll(Variables, Environment.GetEnvironmentVariable);
        private readonly string root = Directory.CreateTempSubdirectory("launcher").FullName;

        public LauncherTests()
        {
            foreach (string variable in Variables)
                Environment.SetEnvironmentVariable(variable, root);
        }

        public void Dispose()
        {
            for (int i = 0; i < Variables.Length; i++)
                Environment.SetEnvironmentVariable(Variables[i], saved[i]);
            Directory.Delete(root, true);
        }

        /// <summary>
        /// An installation whose exe is a script that saves its arguments beside it.
        /// </summary>
        private string Install(string folder, string exe)
        {
            string path = Path.Combine(root, "Autodesk", folder, exe);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The script writes to a .tmp file and renames it to .args, so the .args file only
            // appears once it is complete and ArgumentsSavedBy never reads half-written output.
            File.WriteAllText(path, "#!/bin/sh\necho \"$*\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.args\"\n");
            // The owner needs execute permission so the launcher can run the script through its
            // shebang line.
            File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            return path;
        }

        private static string ArgumentsSavedBy(string exe)
        {
            var clock = Stopwatch.StartNew();
            // The launched process runs on its own, so this polls every 50 ms for up to 20
            // seconds. If the file never appears, ReadAllText throws and the test fails.
            while (!File.Exists(exe + ".args") && clock.Elapsed < TimeSpan.FromSeconds(20))
                Thread.Sleep(50);
            // echo ends its output with a newline, which is trimmed before comparing.
            return File.ReadAllText(exe + ".args").TrimEnd('\n');
        }

        [Fact]
        public void PSEDStartsTheNewestAutoCADThatHoldsCivil3DWithTheRunToken()
        {
            AbstractAppLauncher psed = AbstractAppLauncher.GetAppLauncher("NORRALINPSED-x");
            Assert.IsType<PSEDLauncher>(psed);
            // No installation exists yet, so Start reports false.
            Assert.False(psed.Start(new[] { "a" }));

            string older = Install("AutoCAD 2023", "acad.exe");
            // Only the 2023 folder holds a C3D subfolder. 2024 is newer and 2022 is older, but
            // neither has it, so the 2023 acad.exe is expected to run.
            Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(older), "C3D"));
            Install("AutoCAD 2022", "acad.exe");
            Install("AutoCAD 2024", "acad.exe");

            Assert.True(psed.Start(new[] { "a" }));
            // The caller's "a" comes after "--", followed by the run token.
            Assert.Equal("/Product C3D -- a /NORRALINRun:PSED", ArgumentsSavedBy(older));
        }

        [Theory]
        [InlineData("")]
        [InlineData("NORRALINNoSuchApp")]
        public void ABlankOrUnknownNameHasNoLauncher(string name)
        {
            Assert.Null(AbstractAppLauncher.GetAppLauncher(name));
        }

        [Fact]
        public void ARevitAppStartsTheNewestRevitWithTheRunToken()
        {
            Install("Revit 2023", "Revit.exe");
            string newest = Install("Revit 2025", "Revit.exe");

            Assert.True(AbstractAppLauncher.GetAppLauncher("SectionCreator").Start());
            // 2025 is newer than 2023, so it runs; with no caller arguments only "--" and the
            // token remain.
            Assert.Equal("-- /NORRALINRun:SectionCreator", ArgumentsSavedBy(newest));
        }

        [Fact]
        public void AttManDoesNotStartWhenNoTemplateFolderHoldsItsTemplate()
        {
            // A template folder exists but is empty, so Start is expected to report false.
            Directory.CreateDirectory(Path.Combine(root, "Microsoft", "Templates"));

            Assert.False(AbstractAppLauncher.GetAppLauncher("AttMan").Start());
        }
    }
}
