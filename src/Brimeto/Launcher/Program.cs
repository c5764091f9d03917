using System;
using System.Linq;

namespace Brimeto.Launcher
{
    internal static class Program
    {
        /// <summary>
        /// The first argument names the app; the others are handed to it.
        /// </summary>
        private static int Main(string[] args)
        {
            AbstractAppLauncher launcher = AbstractAppLauncher.GetAppLauncher(args.FirstOrDefault());
            if (launcher == null)
            {
                Console.Error.WriteLine($"No app is named '{args.FirstOrDefault()}'.");
                return 1;
            }
            if (launcher.Start(args.Skip(1).ToArray()))
                return 0;

            Console.Error.WriteLine($"{launcher.AppName} could not be started.");
            return 1;
        }
    }
}
