using System.Diagnostics;

using Microsoft.VisualBasic.Devices;



namespace Braranex.Aves.Trasferisci.My
{
    internal class MyComputer : Computer
    {
        [DebuggerHidden()]
        public MyComputer()
        {
        }
    }
}
