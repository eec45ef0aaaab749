// Stand-in for the company's servers and the sign-in services: the command that starts it (dotnet run --project stubs/Backend -- --urls http://127.0.0.1:5080).
using System;
using System.Threading.Tasks;

namespace ZenvoRo.Backend
{
    internal static class Program
    {
        static async Task<int> Main(string[] args)
        {
            string url = "http://127.0.0.1:5080", dataFile = null;
            bool verbose = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                if (a.StartsWith("--urls=")) url = a.Substring(7);
                else if (a == "--urls" && i + 1 < args.Length) url = args[++i];
                else if (a.StartsWith("--data=")) dataFile = a.Substring(7);
                else if (a == "--data" && i + 1 < args.Length) dataFile = args[++i];
                else if (a == "--verbose" || a == "-v") verbose = true;
                else
                {
                    Console.Error.WriteLine("usage: Backend [--urls http://127.0.0.1:5080] [--data data.json] [--verbose]");
                    return 2;
                }
            }
            // Only the first address of a semicolon-separated --urls value is used, unlike ASP.NET
            // Core, which listens on each one.
            await using var server = await BackendServer.StartAsync(url.Split(';')[0], dataFile);
            server.Data.Output += line => Console.WriteLine(line);
            if (verbose) server.RequestHandled += line => Console.WriteLine("REQ " + line);
            Console.WriteLine($"Backend stand-in listening on {server.Url}");
            await server.WaitForShutdownAsync();
            return 0;
        }
    }
}
