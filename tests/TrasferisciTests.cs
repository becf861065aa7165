/*
 * Calls GetClipboardData directly. A two-line file must yield the three header lines followed by
 * its content, and a missing path must give InvalidInputFile. A file held open with no sharing
 * must give CannotAccessToInputFile.
 */
using System.IO;

using Xunit;



namespace Braranex.Aves.Trasferisci.Tests
{
    public class TrasferisciTests
    {
        [Fact]
        public void GetClipboardData_FileOfTwoLines_GivesTheTransferText()
        {
            string inputFilePath = Path.GetTempFileName();
            File.WriteAllText(inputFilePath, "riga uno\r\nriga due\r\n");
            string clipboardData = null;

            Trasferisci.TrasferisciResults res = Trasferisci.GetClipboardData(inputFilePath, ref clipboardData);

            Assert.Equal(Trasferisci.TrasferisciResults.NoError, res);
            // GetFileName keeps only the temp file's name, so the @NOME line holds no folder.
            Assert.Equal("@AVES=LOCALE\r\n@AVES=TRASFE\r\n@NOME=\"" + Path.GetFileName(inputFilePath) + "\"\r\nriga uno\r\nriga due\r\n", clipboardData);
            File.Delete(inputFilePath);
        }

        [Fact]
        public void GetClipboardData_MissingOrHeldFile_GivesItsError()
        {
            string clipboardData = null;
            Assert.Equal(Trasferisci.TrasferisciResults.InvalidInputFile, Trasferisci.GetClipboardData(Path.Combine(Path.GetTempPath(), "inesistente.txt"), ref clipboardData));

            string inputFilePath = Path.GetTempFileName();
            // With FileShare.None, ReadAllText fails with an IOException while this stream is
            // open.
            using (new FileStream(inputFilePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal(Trasferisci.TrasferisciResults.CannotAccessToInputFile, Trasferisci.GetClipboardData(inputFilePath, ref clipboardData));
            }
            // Neither failure writes clipboardData, so the null set before the first call remains.
            Assert.Null(clipboardData);
            File.Delete(inputFilePath);
        }
    }
}
