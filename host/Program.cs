// The start: does what Unity does for this game (see shared/DESIGN.md, "The start").
using System;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Usage: Host [frames]. With a frame count the game runs that many frames and reads nothing;
        /// without one it reads commands from standard input, one a line, and runs a frame after each,
        /// until quit, the end of input or Application.Quit.
        /// </summary>
        public static int Main(string[] args)
        {
            var app = GameHost.Start();
            if (args.Length > 0 && int.TryParse(args[0], out var frames))
            {
                GameHost.Run(frames);
                return 0;
            }
            if (args.Length > 0) Console.WriteLine("unknown command: " + args[0]);
            GameHost.Boot(app);
            string line;
            while (!UnityEngine.Engine.IsQuitRequested && (line = Console.ReadLine()) != null && Commands.Execute(line, Console.Out))
                UnityEngine.Engine.Step();
            return 0;
        }
    }
}
