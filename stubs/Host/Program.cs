// Part of the phone stand-in: the console program; starts the app on the host and reads commands from stdin.
using System;
using System.IO;

namespace Stubs
{
    public static class Program
    {
        /// <summary>dotnet run --project stubs/Host -- --data DIR   (then one command a line; `help` lists them)</summary>
        public static int Main(string[] args)
        {
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--help" || args[i] == "-h")
                {
                    Console.WriteLine("usage: Host --data DIR   then one command a line on stdin:");
                    Console.WriteLine(PhoneHost.CommandHelp);
                    return 0;
                }
                else
                {
                    Console.Error.WriteLine("unknown argument " + args[i] + " (usage: Host --data DIR)");
                    return 2;
                }
            }
            data = data ?? Path.Combine(Directory.GetCurrentDirectory(), "phone-data");

            using (var host = new PhoneHost(data))
            {
                Console.WriteLine("data: " + host.DataFolder);
                Console.WriteLine("downloads: " + host.DownloadNote);
                Console.Write(host.Start());
                Console.WriteLine();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    Console.Write(host.Run(line));
                    Console.WriteLine();
                    if (host.HasQuit) break;
                }
            }
            return 0;
        }
    }
}
