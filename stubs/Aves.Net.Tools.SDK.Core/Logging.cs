// Stand-in for the maker's SDK Aves.Net.Tools.SDK.Core (namespace Logging), which can't be had: written
// from Trasferisci's calls, with only the members that it calls; the file logging hands on to log4net.
using System;

using System.IO;

using log4net;

using log4net.Appender;

using log4net.Config;

using log4net.Layout;

using log4net.Repository;



namespace Aves.Net.Tools.SDK.Core.Logging
{
    public interface IGenericLoggingService : IDisposable
    {
        void AppendInfo(string message);

        void AppendError(string message);

        void AppendError(Exception ex);
    }



    /// <summary>
    /// A logging service that writes nothing.
    /// </summary>
    public class GenericNullLoggingService : IGenericLoggingService
    {
        public void AppendInfo(string message)
        {
        }

        public void AppendError(string message)
        {
        }

        public void AppendError(Exception ex)
        {
        }

        public void Dispose()
        {
        }
    }



    public abstract class BaseFilesLoggingService
    {
        public enum CleanModalities
        {
            OnInitialization
        }

        public enum LogFileRollingStyles
        {
            Size
        }
    }



    public class IndentedTabbedFilesLoggingServiceSettings
    {
        public IndentedTabbedFilesLoggingServiceSettings(string folder, string fileNamePrefix, string fileNameSuffix, string fileExtension)
        {
            Folder = folder;
            FileNamePrefix = fileNamePrefix;
            FileNameSuffix = fileNameSuffix;
            FileExtension = fileExtension;
        }

        public string Folder { get; private set; }

        public string FileNamePrefix { get; private set; }

        public string FileNameSuffix { get; private set; }

        public string FileExtension { get; private set; }

        /// <summary>
        /// Null keeps the file left by an earlier run.
        /// </summary>
        public BaseFilesLoggingService.CleanModalities? CleanModality { get; set; }

        public BaseFilesLoggingService.LogFileRollingStyles RollingStyle { get; set; }

        /// <summary>
        /// Text such as "2Mb".
        /// </summary>
        public string MaximumFileSize { get; set; }
    }



    /// <summary>
    /// Writes one line an entry to a file: date, tab, level, tab, message; the later lines of a
    /// multi-line message are indented by a tab.
    /// </summary>
    public class IndentedTabbedFilesLoggingService : BaseFilesLoggingService, IGenericLoggingService
    {
        private readonly ILoggerRepository _Repository;

        private readonly ILog _Log;

        private IndentedTabbedFilesLoggingService(IndentedTabbedFilesLoggingServiceSettings settings)
        {
            var layout = new PatternLayout("%date\t%level\t%message%newline");
            layout.ActivateOptions();

            var appender = new RollingFileAppender();
            appender.File = Path.Combine(settings.Folder, settings.FileNamePrefix + settings.FileNameSuffix + settings.FileExtension);
            appender.AppendToFile = settings.CleanModality != CleanModalities.OnInitialization;
            if (settings.RollingStyle == LogFileRollingStyles.Size)
            {
                appender.RollingStyle = RollingFileAppender.RollingMode.Size;
            }
            appender.MaximumFileSize = settings.MaximumFileSize;
            appender.Layout = layout;
            appender.ActivateOptions();

            _Repository = LogManager.CreateRepository(Guid.NewGuid().ToString());
            BasicConfigurator.Configure(_Repository, appender);
            _Log = LogManager.GetLogger(_Repository.Name, settings.FileNamePrefix);
        }

        public static IGenericLoggingService GetNew(IndentedTabbedFilesLoggingServiceSettings settings)
        {
            return new IndentedTabbedFilesLoggingService(settings);
        }

        public void AppendInfo(string message)
        {
            _Log.Info(Indent(message));
        }

        public void AppendError(string message)
        {
            _Log.Error(Indent(message));
        }

        public void AppendError(Exception ex)
        {
            AppendError(ex.ToString());
        }

        public void Dispose()
        {
            _Repository.Shutdown();
        }

        private static string Indent(string message)
        {
            return message.Replace("\r\n", "\n").Replace("\n", Environment.NewLine + "\t");
        }
    }
}
