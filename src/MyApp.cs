/*
 * Holds the application's shared static state: its title, working directory and logging service.
 * Initialize must run before the logger is used, and the startup handler calls it first. It
 * creates a file logger under the working directory's Log\Tools folder and records whether that
 * worked in Initialized. Until the file logger exists, Logs returns a logging service of the null
 * type. The shutdown handler calls Dispose, which releases the logger and sets the field to null.
 */
using System;




using Microsoft.VisualBasic;

using Aves.Net.Tools.SDK.Core;

using Aves.Net.Tools.SDK.Core.Logging;



namespace Braranex.Aves.Trasferisci
{
    internal static class MyApp
    {
        #region CONSTANTS

        public const string APPLICATION_TITLE = "Trasferisci";

        #endregion

        #region FIELDS

        private static string _FullAppTitle;

        private static bool _Initialized = false;

        private static string _LogsDirPath = "";

        private static IGenericLoggingService _Logs = new GenericNullLoggingService();

        private static string _AppWorkingDirectory = null;

        #endregion

        #region (PUBLIC) DEBUG PROPERTIES

        public static bool DebugModeEnabled
        {
            get { return false; }
        }

        #endregion

        #region (STATIC) PUBLIC PROPERTIES

        public static string FullAppTitle
        {
            get
            {
                if (string.IsNullOrEmpty(_FullAppTitle) == true)
                {
                    _FullAppTitle = string.Format("{0} v.{1} (T{2})"
                                                    , MyApp.APPLICATION_TITLE
                                                    , My.MyProject.Application.Info.Version.ToString()
                                                    , AvesUtils.App.GetAvesTerminalFormatVersion(My.MyProject.Application.Info.Version, false));
                }

                return _FullAppTitle;
            }
        }



        public static bool Initialized
        {
            get { return _Initialized; }
        }



        public static IGenericLoggingService Logs
        {
            get
            {
                lock (_Logs)
                {
                    return _Logs;
                }
            }
        }



        public static string AppWorkingDirectory
        {
            get
            {
                if (string.IsNullOrEmpty(_AppWorkingDirectory) == true)
                {
                    // DebugModeEnabled is the constant false, so the application's own directory
                    // is what gets cached here.
                    if (DebugModeEnabled == true)
                    {
                        _AppWorkingDirectory = Environment.CurrentDirectory;
                    }
                    else
                    {
                        _AppWorkingDirectory = My.MyProject.Application.Info.DirectoryPath;
                    }
                }

                return _AppWorkingDirectory;
            }
        }

        #endregion

        #region INITIALIZATION / DISPOSITION



        public static void Initialize()
        {
            // Cleared first so that a failed repeat call does not keep an earlier true value.
            _Initialized = false;
            try
            {
                // The null logger is set before any step that can fail, so the catch block has a
                // service to write to if a later step throws.
                _Logs = new GenericNullLoggingService();

                _LogsDirPath = PathsUtils.CombineWinPath(AppWorkingDirectory, "Log\\Tools");
                DirectoriesUtils.TryToCreate(_LogsDirPath);
                var injLoggingSettings = new IndentedTabbedFilesLoggingServiceSettings(_LogsDirPath, "Traferisci", "", ".log");
                injLoggingSettings.CleanModality = BaseFilesLoggingService.CleanModalities.OnInitialization;
                injLoggingSettings.RollingStyle = BaseFilesLoggingService.LogFileRollingStyles.Size;
                injLoggingSettings.MaximumFileSize = "2Mb";
                _Logs = IndentedTabbedFilesLoggingService.GetNew(injLoggingSettings);

                // This is reached only after the file logger has been created. The startup handler
                // shows an error and cancels startup while this stays false.
                _Initialized = true;
            }
            catch (Exception ex)
            {
                if (_Logs != null)
                {
                    _Logs.AppendError(ex.ToString());
                }
                // Here the file logger could not be created, so the error is also written to the console.
                System.Console.WriteLine(string.Format("[ERROR] {0}", ex.ToString()));
                _Initialized = false;
            }
        }



        public static void Dispose()
        {
            if (_Logs != null)
            {
                _Logs.Dispose();
                // Initialized keeps its value after this.
                _Logs = null;
            }
        }

        #endregion
    }
}
