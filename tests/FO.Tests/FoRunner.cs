using System;
using System.Diagnostics;
using System.IO;
using FO.Users;

namespace FO.Tests
{
    /// <summary>Runs FO.exe under mono as a user does, on a temporary data folder.</summary>
    public sealed class FoRunner : IDisposable
    {
        public string DataFolder { get; } = Path.Combine(Path.GetTempPath(), "fo-test-" + Guid.NewGuid().ToString("N"));

        public static string ExePath
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "FO.sln")))
                    dir = dir.Parent;
                return Path.Combine(dir.FullName, "src", "bin", "Debug", "net48", "FO.exe");
            }
        }

        public (int ExitCode, string Out, string Err) Run(params string[] args)
        {
            var psi = new ProcessStartInfo("mono")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            psi.Arguments = Quote(ExePath) + " --data " + Quote(DataFolder);
            if (Array.IndexOf(args, "--pin") < 0)
                psi.Arguments += " --pin " + User.DEFAULT_PASSWORD;
            foreach (string a in args)
                psi.Arguments += " " + Quote(a);
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output, err.Result);
            }
        }

        /// <summary>Runs FO.exe, asserts it succeeded and returns its trimmed output.</summary>
        public string Ok(params string[] args)
        {
            var r = Run(args);
            Xunit.Assert.True(r.ExitCode == 0, string.Join(" ", args) + ": " + r.Err);
            return r.Out.Trim();
        }

        /// <summary>Runs FO.exe, asserts it was refused (exit code 1) and returns its trimmed error output.</summary>
        public string Fails(params string[] args)
        {
            var r = Run(args);
            Xunit.Assert.True(r.ExitCode == 1, string.Join(" ", args) + ": " + r.Out + r.Err);
            return r.Err.Trim();
        }

        public string WriteFile(string name, string text)
        {
            Directory.CreateDirectory(DataFolder);
            string path = Path.Combine(DataFolder, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Opens the data folder in this process too, for tests of the rules under a job.</summary>
        public void OpenInProcess()
        {
            FO.Data.DbStruct.DataStore.Instance = new FO.Data.DbStruct.MSAccessDataStore();
            FO.Data.DataConfiguration.Instance.DataFolder = DataFolder;
            FO.Data.DbStruct.DataStore.Instance.Open(DateTime.Today.Year);
        }

        /// <summary>Runs SQL straight on a database file of the data folder (e.g. "FO_2026"), returns the first value.</summary>
        public object Sql(string database, string sql)
        {
            using (var conn = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(DataFolder, "DB", database + ".mdb")))
            {
                conn.Open();
                var cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        static string Quote(string s) => "\"" + s.Replace("\"", "\\\"") + "\"";

        public void Dispose()
        {
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
        }
    }
}
