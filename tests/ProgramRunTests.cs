/*
 * Runs the built program under mono as separate processes and checks its console lines, the text
 * it puts on the clipboard, how it exits and what it logs. Run starts it with standard output
 * redirected, and ReadLineOf reads one line with a 30-second limit. ReadLinesAndEnd reads a set
 * number of lines and then kills the process if it is still running. Xsel reads, writes or clears
 * the clipboard through the xsel tool to play the terminal's side. The wait-terminal tests first
 * poll until the program's text is on the clipboard. One then clears it and expects exit code 0;
 * the other overwrites it with a long text and expects an error line.
 */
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

        /// <summary>
        /// The missing-file and wait-terminal tests read this file after their runs and check it
        /// with Contains for the lines they expect.
        /// </summary>
        private static readonly string LogPath = Path.Combine(Path.GetDirectoryName(ExePath), "Log", "Tools", "Traferisci.log");

        private static Process Run(string args)
        {
            // Only the exe path is quoted here; args is appended as it stands, so callers quote
            // file paths that may hold spaces.
            var info = new ProcessStartInfo("mono", "\"" + ExePath + "\" " + args);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.StandardOutputEncoding = Encoding.UTF8;
            // MONO_IOMAP=all makes Mono ignore case and accept backslashes in paths, so
            // Windows-style paths resolve on Linux.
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
                // Each line waits at most 30 seconds in ReadLineOf; a timeout fails the assertion
                // there, and the finally block still ends the process.
                for (int i = 0; i < count; i++)
                {
                    lines[i] = ReadLineOf(p);
                }
                return lines;
            }
            finally
            {
                // After printing an error, the program stays alive behind its modal box, so it is
                // killed rather than awaited. WaitForExit then makes sure it has gone before the
                // next run.
                if (p.HasExited == false)
                {
                    p.Kill();
                }
                p.WaitForExit();
            }
        }

        private static string ReadLineOf(Process p)
        {
            var line = p.StandardOutput.ReadLineAsync();
            // Waiting on ReadLineAsync bounds the read; a plain ReadLine would hang the test if
            // the program printed nothing.
            Assert.True(line.Wait(30000), "no output from the program");
            return line.Result;
        }

        private static string Xsel(string args, string input = null)
        {
            var info = new ProcessStartInfo("xsel", args);
            info.UseShellExecute = false;
            // Only one stream is redirected: with input the call writes the clipboard and returns
            // null, and without it the call returns what xsel printed.
            info.RedirectStandardInput = input != null;
            info.RedirectStandardOutput = input == null;
            using (Process p = Process.Start(info))
            {
                if (input != null)
                {
                    p.StandardInput.Write(input);
                    // Closing standard input ends the text, so xsel can take it and the
                    // WaitForExit below returns.
                    p.StandardInput.Close();
                }
                string output = input == null ? p.StandardOutput.ReadToEnd() : null;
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
            // Traced: two header lines, then the quoted file name, then the file content
            // unchanged, each part ending in CRLF.
            string expected = "@AVES=LOCALE\r\n@AVES=TRASFE\r\n@NOME=\"" + Path.GetFileName(inputFilePath) + "\"\r\nriga uno\r\nriga due\r\n";

            using (Process p = Run("\"" + inputFilePath + "\" /wt"))
            {
                try
                {
                    string clipboardText = null;
                    // Polls up to 60 times at 500 ms, about 30 seconds, and stops as soon as the
                    // clipboard equals the expected text.
                    for (int i = 0; i < 60 && clipboardText != expected; i++)
                    {
                        Thread.Sleep(500);
                        clipboardText = Xsel("--clipboard --output");
                    }
                    Assert.Equal(expected, clipboardText);
                    // The program must still be running here, waiting for the clipboard to be
                    // taken.
                    Assert.False(p.HasExited);

                    //la parte del terminale: il testo viene tolto dal clipboard
                    Xsel("--clipboard --clear");
                    // Exiting within 10 seconds with code 0 shows the program noticed the cleared
                    // clipboard.
                    Assert.True(p.WaitForExit(10000), "the program did not exit after the clipboard was cleared");
                    Assert.Equal(0, p.ExitCode);
                }
                finally
                {
                    // Kills a program left waiting after a failed assertion, so it does not keep
                    // owning the clipboard in later tests.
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

        [Fact]
        public void WaitTerminal_ClipboardThatCannotBeRead_IsShownAsError_ThenExits()
        {
            string inputFilePath = Path.GetTempFileName();
            File.WriteAllText(inputFilePath, "riga uno\r\n");

            using (Process p = Run("\"" + inputFilePath + "\" /wt"))
            {
                try
                {
                    // Waits up to about 30 seconds for the program's text before replacing it.
                    for (int i = 0; i < 60 && Xsel("--clipboard --output").StartsWith("@AVES=LOCALE") == false; i++)
                    {
                        Thread.Sleep(500);
                    }
                    // Another application puts a long text on the clipboard: Mono fails to read its incremental transfer.
                    Xsel("--clipboard --input", new string('x', 100000));
                    // The expected line keeps its trailing space.
                    Assert.Equal("[ERROR] Errore imprevisto ", ReadLineOf(p));

                    //chiusura del messaggio d'errore
                    for (int i = 0; i < 10 && p.WaitForExit(1000) == false; i++)
                    {
                        // Each try waits one second for exit and then sends Return; ten tries
                        // allow about 10 seconds in all.
                        Process.Start("xdotool", "key Return").WaitForExit();
                    }
                    Assert.True(p.HasExited, "the program did not exit after its error message");
                }
                finally
                {
                    if (p.HasExited == false)
                    {
                        p.Kill();
                    }
                }
            }
            File.Delete(inputFilePath);
        }
    }
}
