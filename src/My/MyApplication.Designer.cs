using System;

using System.Diagnostics;

using System.Windows.Forms;

using Microsoft.VisualBasic;

using System.Runtime.CompilerServices;



namespace Braranex.Aves.Trasferisci.My
{
    internal class MyApplication : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
    {
        [DebuggerStepThrough()]
        public MyApplication() : base(Microsoft.VisualBasic.ApplicationServices.AuthenticationMode.Windows)
        {
            this.Startup += this.MyApplication_Startup;
            this.Shutdown += this.MyApplication_Shutdown;
            this.UnhandledException += this.MyApplication_UnhandledException;
            IsSingleInstance = false;
            EnableVisualStyles = true;
            SaveMySettingsOnExit = false;
            ShutdownStyle = Microsoft.VisualBasic.ApplicationServices.ShutdownMode.AfterMainFormCloses;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        [STAThread()]
        [DebuggerHidden()]
        internal static void Main(string[] Args)
        {
            Application.SetCompatibleTextRenderingDefault(Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase.UseCompatibleTextRendering);

            MyProject.Application.Run(Args);
        }

        [DebuggerStepThrough()]
        protected override void OnCreateMainForm()
        {
            this.MainForm = MyProject.Forms.MainForm;
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void MyApplication_Startup(object sender, Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {
            MyApp.Initialize();

            if (MyApp.Initialized == false)
            {
                MessageBox.Show("Errore imprevisto durante l'inizializzazione del programma. Consultare i file di log per maggiori informazioni"
                                , MyProject.Application.Info.Title
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Hand);

                e.Cancel = true;
                return;
            }
            else
            {
                MyApp.Logs.AppendInfo(string.Format("{0} avviato con la seguente linea di comando: {1}", MyApp.FullAppTitle, System.Environment.CommandLine));
            }
        }
        private void MyApplication_Shutdown(object sender, EventArgs e)
        {
            if (MyApp.Initialized == true)
            {
                MyApp.Logs.AppendInfo("Applicazione terminata");
            }
            MyApp.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void MyApplication_UnhandledException(object sender, Microsoft.VisualBasic.ApplicationServices.UnhandledExceptionEventArgs e)
        {
            if (MyApp.Initialized == true)
            {
                MyApp.Logs.AppendError(e.Exception);

                MessageBox.Show("Si è verificato un errore imprevisto e l'applicazione verrà terminata.\r\n" + e.Exception.Message
                                   , MyProject.Application.Info.Title
                                   , MessageBoxButtons.OK
                                   , MessageBoxIcon.Hand);
            }

            e.ExitApplication = true;
        }
    }
}
