/*
 * With exactly the arguments chunk FILE DIR it runs the chunk command and returns; otherwise it
 * sets up text and art, then runs the window.
 */
using System;
using System.Windows.Forms;

namespace Launcher
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // selrilix chunk FILE DIR
            if (args.Length == 3 && args[0] == "chunk")
            {
                Chunker.Command(args[1], args[2]);
                return;
            }
            Text.Init();
            Art.Load();
            Application.Run(new MainForm(new Snapshot { Phase = Phase.Starting }));
        }
    }
}
