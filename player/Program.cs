using System;

namespace PELMEVEL.Player
{
    public static class Program
    {
        /// <summary>
        /// dotnet run --project player -- [--seed N], then one command a line on standard input.
        /// </summary>
        public static int Main(string[] args)
        {
            int seedIndex = Array.IndexOf(args, "--seed");
            Commands.Start(seedIndex >= 0 ? int.Parse(args[seedIndex + 1]) : null);

            string line;
            while (!Commands.HasQuit && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }

                try
                {
                    Commands.Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"error: {e.GetType().Name}: {e.Message}");
                }
            }
            return 0;
        }
    }
}
