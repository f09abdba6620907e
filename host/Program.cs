// The start: boots the game in the engine stand-in and reads typed commands from standard input.
using System;
using System.Globalization;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Console.WriteLine("[host] commands: tap NAME | axis H V | press BUTTON | key KEY | slide NAME VALUE | wait SECONDS | look | quit");
            Boot.Start();
            var shell = new Shell(Console.WriteLine);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!shell.Run(line)) break;
            }
            return 0;
        }
    }
}
