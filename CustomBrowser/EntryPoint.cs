/*
 * Starts the program on an STA thread by passing the command-line arguments to
 * SingleInstanceManager.
 */
using System;

namespace CustomBrowser
{
    public class EntryPoint
    {
        [STAThread]
        public static void Main(string[] args)
        {
            SingleInstanceManager siManager = new SingleInstanceManager();
            siManager.Run(args);
        }
    }
}
