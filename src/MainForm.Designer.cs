using Microsoft.VisualBasic;

using Microsoft.VisualBasic.CompilerServices;

using System;

using System.Diagnostics;

using System.Drawing;

using System.IO;

using System.Windows.Forms;


using System.Runtime.CompilerServices;

using System.Text;

using System.Threading;



namespace Braranex.Aves.Trasferisci
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class MainForm : Form
    {
        #region FORM EVENTS

        public MainForm()
        {
            Load += new EventHandler(Form_Load);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(MainForm_FormClosing);

            //This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #endregion

        #region FORM DISPOSE

        //FORM overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if ((disposing) && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion



        #region WINDOWS FORM DESIGNER

        private global::System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  Do not modify it using the code editor.

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.MessageLabel = new System.Windows.Forms.Label();
            this.MainWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.BackColor = System.Drawing.Color.SteelBlue;
            this.MessageLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MessageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MessageLabel.ForeColor = System.Drawing.Color.White;
            this.MessageLabel.Location = new System.Drawing.Point(0, 0);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(250, 44);
            this.MessageLabel.TabIndex = 0;
            this.MessageLabel.Text = "Trasferimento in corso...";
            this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.ClientSize = new System.Drawing.Size(250, 44);
            this.Controls.Add(this.MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        internal virtual System.Windows.Forms.Label MessageLabel
        {
            get { return _MessageLabel; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _MessageLabel = value;
            }
        }
        [AccessedThroughProperty("MessageLabel")]
        private Label _MessageLabel;

        internal virtual System.ComponentModel.BackgroundWorker MainWorker
        {
            get { return _MainWorker; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.ComponentModel.DoWorkEventHandler DoWorkEventHandler = new System.ComponentModel.DoWorkEventHandler(MainWorker_DoWork);
                System.ComponentModel.RunWorkerCompletedEventHandler RunWorkerCompletedEventHandler = new System.ComponentModel.RunWorkerCompletedEventHandler(MainWorker_RunWorkerCompleted);
                if (_MainWorker != null)
                {
                    _MainWorker.DoWork -= DoWorkEventHandler;
                    _MainWorker.RunWorkerCompleted -= RunWorkerCompletedEventHandler;
                }

                _MainWorker = value;
                if (_MainWorker != null)
                {
                    _MainWorker.DoWork += DoWorkEventHandler;
                    _MainWorker.RunWorkerCompleted += RunWorkerCompletedEventHandler;
                }
            }
        }
        [AccessedThroughProperty("MainWorker")]
        private System.ComponentModel.BackgroundWorker _MainWorker;
        #endregion
    }

    public partial class MainForm
    {
        #region APPLICATION FIELDS

        private const int WAIT_TERMINAL_GRAB_TIMEOUT = 120;

        #endregion

        #region APPLICATION EVENTS

        private void Form_Load(object eventSender, EventArgs eventArgs)
        {
            //Checking command lines
            if (My.MyProject.Application.CommandLineArgs == null || My.MyProject.Application.CommandLineArgs.Count == 0)
            {
                ShowErrorMessage("Percorso del file da trasferire non specificato");
                System.Windows.Forms.Application.Exit();
                return;
            }
            else if (My.MyProject.Application.CommandLineArgs.Count > 2)
            {
                ShowErrorMessage("Percorso del file da trasferire non valido");
                System.Windows.Forms.Application.Exit();
                return;
            }


            //Initializing application parameters
            AppParamsInfo AppParams = new AppParamsInfo();

            AppParams.InputFilePath = My.MyProject.Application.CommandLineArgs[0];
            if (My.MyProject.Application.CommandLineArgs.Count > 1)
            {
                string OptionalParam = My.MyProject.Application.CommandLineArgs[1].ToLower();
                if (OptionalParam == "/wt")
                {
                    AppParams.WaitTerminalGrab = true;
                }
            }

            MainWorker.RunWorkerAsync(new MainWorker_DoWorkInfo(AppParams));
        }



        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            System.Windows.Forms.Application.ExitThread();
        }



        private void MainWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MainWorker_DoWorkInfo WorkInfo = (MainWorker_DoWorkInfo)e.Argument;
            try
            {
                string ClipboardData = null;
                Trasferisci.TrasferisciResults res = Trasferisci.GetClipboardData(WorkInfo.AppParams.InputFilePath, ref ClipboardData);
                switch (res)
                {
                    case Trasferisci.TrasferisciResults.NoError:
                        e.Result = MainWorker_WorkerCompletedInfo.GetNewSuccess(WorkInfo.AppParams, ClipboardData);
                        break;
                    case Trasferisci.TrasferisciResults.InvalidInputFile:
                        e.Result = MainWorker_WorkerCompletedInfo.GetNewError(WorkInfo.AppParams, "Il file da trasferire è inesistente.");
                        break;
                    case Trasferisci.TrasferisciResults.CannotAccessToInputFile:
                        e.Result = MainWorker_WorkerCompletedInfo.GetNewError(WorkInfo.AppParams, "Impossibile accedere al file da trasferire.\r\nIl file potrebbe essere in uso da parte di un altra applicazione");
                        break;
                    default:
                        e.Result = MainWorker_WorkerCompletedInfo.GetNewError(WorkInfo.AppParams, "Errore imprevisto");
                        break;
                }
            }
            catch (Exception ex)
            {
                e.Result = MainWorker_WorkerCompletedInfo.GetNewError(WorkInfo.AppParams, "Errore imprevisto: \r\n" + ex.Message);
            }
        }

        private void MainWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                MainWorker_WorkerCompletedInfo WorkInfo = (MainWorker_WorkerCompletedInfo)e.Result;
                if (WorkInfo.HasFailed)
                {
                    MyApp.Logs.AppendError("Trasferimento del file fallito\r\n" + WorkInfo.ErrorMessage);

                    StringBuilder MessageTxt = new StringBuilder();
                    MessageTxt.AppendLine("Trasferimento fallito a causa del seguente errore:").AppendLine();
                    MessageTxt.AppendLine(WorkInfo.ErrorMessage);
                    ShowErrorMessage(MessageTxt.ToString());
                }
                else
                {
                    System.Windows.Forms.Clipboard.Clear();
                    System.Windows.Forms.Clipboard.SetText(WorkInfo.ClipboardData);

                    if (WorkInfo.AppParams != null && WorkInfo.AppParams.WaitTerminalGrab)
                    {
                        int timeoutCounter = 0;
                        while (CheckTerminalGrabExecution(Path.GetFileName(WorkInfo.AppParams.InputFilePath)) == false)
                        {
                            Thread.Sleep(500);
                            System.Windows.Forms.Application.DoEvents();
                            timeoutCounter++;
                            if (timeoutCounter > WAIT_TERMINAL_GRAB_TIMEOUT * 2)
                            {
                                //operazione interrotta per superamento timer
                                break;
                            }
                        }
                    }
                }

                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(500);
                Close();
            }
            catch (Exception ex)
            {
                MyApp.Logs.AppendError(ex);
                ShowErrorMessage("Errore imprevisto \r\n" + ex.ToString());
                Close();
            }
        }

        #endregion

        #region APPLICATION METHODS

        private void ShowMessage(string msg)
        {
            System.Console.WriteLine(msg);
            MessageBox.Show(msg, MyApp.FullAppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }



        private void ShowErrorMessage(string msg)
        {
            System.Console.WriteLine(string.Format("[ERROR] {0}", msg));
            MessageBox.Show(msg, MyApp.FullAppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }



        /// <summary>
        /// Controlla che la procedura esterna sia stata eseguita sul clipboard
        /// </summary>
        private bool CheckTerminalGrabExecution(string currentFileName)
        {
            if (Clipboard.ContainsText() == false)
            {
                return true;
            }
            string stringdata = Clipboard.GetText(System.Windows.Forms.TextDataFormat.Text);
            if (stringdata.Contains("@AVES=LOCALE") == false || stringdata.Contains("@AVES=TRASFE") == false)
            {
                return true;
            }
            int startIndex = stringdata.IndexOf("@AVES=TRASFE");
            int appIdx = stringdata.IndexOf("@NOME=", startIndex);
            if (appIdx == -1)
            {
                return true;
            }
            int endIdx = stringdata.IndexOf("\r\n", appIdx);
            if (endIdx == -1)
            {
                return true;
            }
            string appName = stringdata.Substring(appIdx, endIdx - appIdx);
            string[] appNameData = appName.Split(new char[] { '=' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (appNameData.Length != 2)
            {
                return true;
            }
            string transferedFile = Path.GetFileName(appNameData[1].Replace("\"", "").Trim());
            if (string.Compare(currentFileName, transferedFile, true) != 0)
            {
                return true;
            }
            return false;
        }

        #endregion



        #region SUBTYPES

        private class AppParamsInfo
        {
            public string InputFilePath;
            public bool WaitTerminalGrab;

            public AppParamsInfo()
            {
                InputFilePath = string.Empty;
                WaitTerminalGrab = false;
            }
        }

        private class MainWorker_DoWorkInfo
        {
            #region VARIABLES

            private AppParamsInfo _AppParams;

            #endregion

            #region CONSTRUCTORS

            public MainWorker_DoWorkInfo(AppParamsInfo AppParams)
            {
                this._AppParams = AppParams;
            }

            #endregion

            #region PROPERTIES

            public AppParamsInfo AppParams
            {
                get { return _AppParams; }
            }

            #endregion
        }

        private class MainWorker_WorkerCompletedInfo
        {
            #region VARIABLES

            private AppParamsInfo _AppParams;
            private string _ErrorMessage = string.Empty;
            private string _ClipboardData = string.Empty;

            #endregion

            #region CONSTRUCTORS

            private MainWorker_WorkerCompletedInfo(AppParamsInfo AppParams, string ErrorMessage, string ClipboardData)
            {
                _AppParams = AppParams;
                _ErrorMessage = ErrorMessage;
                _ClipboardData = ClipboardData;
            }



            public static MainWorker_WorkerCompletedInfo GetNewError(AppParamsInfo AppParams, string ErrorMessage)
            {
                return new MainWorker_WorkerCompletedInfo(AppParams, ErrorMessage, null);
            }



            public static MainWorker_WorkerCompletedInfo GetNewSuccess(AppParamsInfo AppParams, string ClipboardData)
            {
                return new MainWorker_WorkerCompletedInfo(AppParams, null, ClipboardData);
            }

            #endregion

            #region PROPERTIES

            public bool HasFailed
            {
                get
                {
                    if (string.IsNullOrEmpty(_ErrorMessage) == false)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }



            public string ErrorMessage
            {
                get { return _ErrorMessage; }
            }



            public string ClipboardData
            {
                get { return _ClipboardData; }
            }



            public AppParamsInfo AppParams
            {
                get { return _AppParams; }
            }

            #endregion
        }

        #endregion
    }
}
