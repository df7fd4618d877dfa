// Stands in for the Android launcher and the phone's display: starts the app as Android does
// (MainActivity.OnCreate on the main thread), prints the screen whenever it changes and after each
// command, and reads the commands of the README from standard input.
using System;
using System.Threading;

namespace Launcher
{
    public static class Program
    {
        static readonly object Gate = new object();
        static string _last;

        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Screen.Start();
            Show(true);
            new Thread(() => { while (true) { Thread.Sleep(200); Show(false); } }) { IsBackground = true }.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim() == "") continue;
                var error = Screen.Do(line);
                lock (Gate) if (error != null) Console.WriteLine(error);
                Show(true);
            }
            Environment.Exit(0);
        }

        static void Show(bool always)
        {
            lock (Gate)
            {
                var screen = Screen.Render();
                if (!always && screen == _last) return;
                _last = screen;
                Console.Write("---- screen ----\n" + screen);
            }
        }
    }
}
