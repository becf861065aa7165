using System;

using System.IO;

using System.Text;



namespace Braranex.Aves.Trasferisci
{
    internal static class Trasferisci
    {
        #region SUBTYPES

        public enum TrasferisciResults
        {
            NoError,
            InvalidInputFile,
            CannotAccessToInputFile
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Legge il file da trasferire e compone il testo da copiare nel clipboard
        /// (letto poi da MainForm.CheckTerminalGrabExecution durante l'attesa del terminale)
        /// </summary>
        public static TrasferisciResults GetClipboardData(string inputFilePath, ref string clipboardData)
        {
            if (File.Exists(inputFilePath) == false)
            {
                return TrasferisciResults.InvalidInputFile;
            }

            string FileText;
            try
            {
                FileText = File.ReadAllText(inputFilePath);
            }
            catch (IOException)
            {
                //file in uso da parte di un altra applicazione
                return TrasferisciResults.CannotAccessToInputFile;
            }
            catch (UnauthorizedAccessException)
            {
                return TrasferisciResults.CannotAccessToInputFile;
            }

            StringBuilder Data = new StringBuilder();
            Data.Append("@AVES=LOCALE").Append("\r\n");
            Data.Append("@AVES=TRASFE").Append("\r\n");
            Data.Append(string.Format("@NOME=\"{0}\"", Path.GetFileName(inputFilePath))).Append("\r\n");
            Data.Append(FileText);
            clipboardData = Data.ToString();

            return TrasferisciResults.NoError;
        }

        #endregion
    }
}
