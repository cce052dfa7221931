// The start: runs the game's scenes on the engine stand-in, with the backend stand-in, and takes the
// player's input as lines of text from a file or standard input (see README).
using System;
using System.IO;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            var options = Options.Parse(args);
            if (options == null)
            {
                Console.Error.WriteLine("usage: Host [--account 0x...] [--data DIR] [--api URL] [input-file]");
                return 2;
            }
            using (var session = new Session(options, Console.Out))
            {
                session.Start();
                var input = options.InputFile != null ? File.OpenText(options.InputFile) : Console.In;
                string line;
                while ((line = input.ReadLine()) != null)
                    if (!session.Execute(line)) break;
            }
            return 0;
        }
    }

    sealed class Options
    {
        public string Account = "0x1111111111111111111111111111111111111111";
        public string DataDir;
        public string Api;
        public string InputFile;

        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--account" when i + 1 < args.Length: o.Account = args[++i]; break;
                    case "--data" when i + 1 < args.Length: o.DataDir = args[++i]; break;
                    case "--api" when i + 1 < args.Length: o.Api = args[++i]; break;
                    default:
                        if (args[i].StartsWith("--")) return null;
                        o.InputFile = args[i]; break;
                }
            }
            return o;
        }
    }
}
