using System;

using System.Diagnostics;

using System.IO;

using System.Text;

using System.Threading;

using Xunit;



namespace Braranex.Aves.Trasferisci.Tests
{
    /// <summary>
    /// Starts the built program as the README does; its runs share the clipboard and the log beside the exe.
    /// </summary>
    public class ProgramRunTests
    {
        // The build's own copy, not the test runner's shadow copy, which lacks the exe's dependencies.
        private static readonly string ExePath = new Uri(typeof(MyApp).Assembly.CodeBase).LocalPath;

        private static readonly string LogPath = Path.Combine(Path.GetDirectoryName(ExePath), "Log", "Tools", "Traferisci.log");

        private static Process Run(string args)
        {
            var info = new ProcessStartInfo("mono", "\"" + ExePath + "\" " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        /// <summary>
        /// Reads the given count of output lines, then ends the process: the message box is modal.
        /// </summary>
        private static string[] ReadLinesAndEnd(Process p, int count)
        {
            try
            {
                var lines = new string[count];
                for (int i = 0; i < count; i++)
                {
                    var line = p.StandardOutput.ReadLineAsync();
                    Assert.True(line.Wait(30000), "no output from the program");
                    lines[i] = line.Result;
                }
                return lines;
            }
            finally
            {
                if (p.HasExited == false)
                {
                    p.Kill();
                }
                p.WaitForExit();
            }
        }

        private static string Xsel(string args)
        {
            var info = new ProcessStartInfo("xsel", args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void NoArgumentOrThreeArguments_AreRefused()
        {
            Assert.Equal("[ERROR] Percorso del file da trasferire non specificato", ReadLinesAndEnd(Run(""), 1)[0]);
            Assert.Equal("[ERROR] Percorso del file da trasferire non valido", ReadLinesAndEnd(Run("a b c"), 1)[0]);
        }

        [Fact]
        public void MissingFile_IsRefusedWithItsReason_AndLogged()
        {
            string[] lines = ReadLinesAndEnd(Run("\"" + Path.Combine(Path.GetTempPath(), "inesistente.txt") + "\""), 3);

            Assert.Equal(new[] { "[ERROR] Trasferimento fallito a causa del seguente errore:", "", "Il file da trasferire è inesistente." }, lines);
            Assert.Contains("Trasferimento del file fallito", File.ReadAllText(LogPath));
        }

        [Fact]
        public void WaitTerminal_KeepsTheTextOnTheClipboardUntilTaken_ThenExits()
        {
            string inputFilePath = Path.GetTempFileName();
            File.WriteAllText(inputFilePath, "riga uno\r\nriga due\r\n");
            string expected = "@AVES=LOCALE\r\n@AVES=TRASFE\r\n@NOME=\"" + Path.GetFileName(inputFilePath) + "\"\r\nriga uno\r\nriga due\r\n";

            using (Process p = Run("\"" + inputFilePath + "\" /wt"))
            {
                try
                {
                    string clipboardText = null;
                    for (int i = 0; i < 60 && clipboardText != expected; i++)
                    {
                        Thread.Sleep(500);
                        clipboardText = Xsel("--clipboard --output");
                    }
                    Assert.Equal(expected, clipboardText);
                    Assert.False(p.HasExited);

                    //la parte del terminale: il testo viene tolto dal clipboard
                    Xsel("--clipboard --clear");
                    Assert.True(p.WaitForExit(10000), "the program did not exit after the clipboard was cleared");
                    Assert.Equal(0, p.ExitCode);
                }
                finally
                {
                    if (p.HasExited == false)
                    {
                        p.Kill();
                    }
                }
            }

            Version version = typeof(MyApp).Assembly.GetName().Version;
            string log = File.ReadAllText(LogPath);
            Assert.Contains(string.Format("Trasferisci v.{0} (T{1}) avviato con la seguente linea di comando: ", version, version.Major), log);
            Assert.Contains("Applicazione terminata", log);
            File.Delete(inputFilePath);
        }
    }
}
