/*
 * Lazily creates one shared application object and one forms holder, and the holder's MainForm
 * property builds a new main form whenever none was made yet or the last one has been disposed.
 */
using System.Diagnostics;



namespace Braranex.Aves.Trasferisci.My
{
    internal static class MyProject
    {
        private static MyApplication _Application;

        private static MyForms _Forms;

        internal static MyApplication Application
        {
            [DebuggerHidden()]
            get
            {
                if (_Application == null)
                {
                    _Application = new MyApplication();
                }
                return _Application;
            }
        }

        internal static MyForms Forms
        {
            [DebuggerHidden()]
            get
            {
                if (_Forms == null)
                {
                    _Forms = new MyForms();
                }
                return _Forms;
            }
        }

        internal sealed class MyForms
        {
            private MainForm _MainForm;

            public MainForm MainForm
            {
                [DebuggerHidden()]
                get
                {
                    // A closed form is disposed, so checking IsDisposed makes a later read get a
                    // new, usable form instead of the dead one.
                    if (_MainForm == null || _MainForm.IsDisposed == true)
                    {
                        _MainForm = new MainForm();
                    }
                    return _MainForm;
                }
            }
        }
    }
}
