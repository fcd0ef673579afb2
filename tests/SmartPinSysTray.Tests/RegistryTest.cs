using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SmartPinSysTray.Tests
{
    /// <summary>
    /// Points Mono's registry at a new folder before the first registry call. Mono keeps that folder
    /// for the whole process, so each test starts from a fresh SmartPin key instead.
    /// </summary>
    public abstract class RegistryTest
    {
        protected const string SmartPinKey = @"SOFTWARE\Intel\SmartPin";

        protected static readonly string OutputFolder = AppDomain.CurrentDomain.BaseDirectory;

        static RegistryTest()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
        }

        protected static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Replaces the key with one holding the given name and value pairs, as the service writes them.
        protected static void Seed(string key, params object[] namesAndValues)
        {
            Registry.LocalMachine.DeleteSubKeyTree(key, false);
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(key))
            {
                for (int i = 0; i < namesAndValues.Length; i += 2)
                {
                    rk.SetValue((string)namesAndValues[i], namesAndValues[i + 1]);
                }
            }
        }

        // Runs a program to its end, as another process, and returns what it printed.
        protected static string Run(string folder, string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000), file + " did not end");
                Assert.Equal(0, process.ExitCode);
                return process.StandardOutput.ReadToEnd();
            }
        }

        protected static object Member(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }
}
