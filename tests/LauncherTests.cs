using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace AppRipLauncher.Tests
{
    /// <summary>
    /// Starts the built launcher under mono, as its caller does, on the stand-in installs of stubs/
    /// registered in a registry store of its own, and reads the lines that the started stand-in
    /// printed: its name, its folder, then each argument. All run one after another, so that only
    /// one message box is open at a time.
    /// </summary>
    public class LauncherTests
    {
        static readonly string Root = FindRoot();
        static readonly string Launcher = Path.Combine(Root, "src", "bin", "Debug", "net48", "AppRipLauncher.exe");
        static readonly string RipBin = Path.Combine(Root, "stubs", "rip", "Bin");
        static readonly string MiwsBin = Path.Combine(Root, "stubs", "miws", "Bin");

        static string FindRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "register")))
            {
                dir = Path.GetDirectoryName(dir)!;
            }
            return dir;
        }

        static int Run(string file, params string[] args)
        {
            using Process process = Process.Start(file, args);
            process.WaitForExit();
            return process.ExitCode;
        }

        /// <summary>
        /// Registers the stand-ins under keys (the launcher's default keys when empty), starts the
        /// launcher with args and, when messageBox is set, closes the box that it must show.
        /// </summary>
        static string[] Launch(string[] keys, bool messageBox, params string[] args)
        {
            string store = Directory.CreateTempSubdirectory().FullName;
            try
            {
                Assert.Equal(0, Run("bash", new[] { Path.Combine(Root, "stubs", "register"), store }.Concat(keys).ToArray()));
                ProcessStartInfo start = new ProcessStartInfo("mono") { RedirectStandardOutput = true, RedirectStandardError = true };
                start.ArgumentList.Add(Launcher);
                foreach (string arg in args)
                {
                    start.ArgumentList.Add(arg);
                }
                start.Environment["MONO_REGISTRY_PATH"] = store;

                using Process launcher = Process.Start(start)!;
                launcher.BeginOutputReadLine();
                if (messageBox)
                {
                    Assert.Equal(0, Run("timeout", "30", "xdotool", "search", "--sync", "--onlyvisible", "--name", "^OK$"));
                    Assert.Equal(0, Run("xdotool", "key", "Return"));
                }
                bool exited = launcher.WaitForExit(30000);
                if (!exited)
                {
                    launcher.Kill();
                }
                Assert.True(exited, "the launcher did not exit");
                return launcher.StandardError.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            }
            finally
            {
                Directory.Delete(store, true);
            }
        }

        [Fact]
        public void BatchFileStartsInRipBinWithItsArguments()
        {
            Assert.Equal(new[] { "start.bat", RipBin, "-a:1" },
                Launch(new string[0], false, "-m:rlp", "-b:-f:start.bat -a:1"));
        }

        [Fact]
        public void MiwsProgramGetsModeAndSequenceWithRipKey()
        {
            Assert.Equal(new[] { "AppMIWSLauncher.exe", MiwsBin, "-m:rlp", "-b:-f:start.bat -a:1 -k:miwsrip" },
                Launch(new string[0], false, "-n:AppMIWSLauncher.exe", "-m:rlp", "-b:-f:start.bat -a:1"));
        }

        [Theory]
        [InlineData("-r:NoSuchKey")]
        [InlineData("-n:AppMIWSLauncher.exe", "-w:NoSuchKey")]
        public void MissingInstallShowsMessageAndStartsNothing(params string[] keyArgs)
        {
            // Mono's Windows Forms may print a warning of its own on standard error; no stand-in's
            // name may be there.
            Assert.DoesNotContain(Launch(new string[0], true, new[] { "-m:rlp", "-b:-f:start.bat -a:1" }.Concat(keyArgs).ToArray()),
                line => line == "start.bat" || line == "AppMIWSLauncher.exe");
        }

        [Fact]
        public void ChangeFolderModeAddsRipKeyToBatchArguments()
        {
            Assert.Equal(new[] { "start.bat", RipBin, "-d:1", "-k:miwsrip" },
                Launch(new string[0], false, "-m:chf", "-b:-f:start.bat -d:1"));
        }

        [Fact]
        public void RipKeyIsLookedUpAndHandedOnUnlessDefault()
        {
            Assert.Equal(new[] { "start.bat", RipBin, "-a:1", "-r:OtherRip" },
                Launch(new[] { "OtherRip" }, false, "-m:rlp", "-b:-f:start.bat -a:1", "-r:OtherRip"));
            Assert.Equal(new[] { "start.bat", RipBin, "-a:1" },
                Launch(new string[0], false, "-m:rlp", "-b:-f:start.bat -a:1", "-r:StandAloneRIP"));
        }

        [Fact]
        public void ProfileManagerModeHandsSequenceOnWithoutRipKey()
        {
            Assert.Equal(new[] { "AppMIWSLauncher.exe", MiwsBin, "-m:pf", "-b:-f:start.bat -a:1" },
                Launch(new string[0], false, "-n:AppMIWSLauncher.exe", "-m:pf", "-b:-f:start.bat -a:1"));
        }

        [Fact]
        public void MiwsKeyIsLookedUpAndHandedOn()
        {
            Assert.Equal(new[] { "AppMIWSLauncher.exe", MiwsBin, "-m:pf", "-w:OtherMiws" },
                Launch(new[] { "StandAloneRIP", "OtherMiws" }, false, "-n:AppMIWSLauncher.exe", "-m:pf", "-w:OtherMiws"));
        }
    }
}
