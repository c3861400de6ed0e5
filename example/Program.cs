// The host: loads the scene named on the command line, then runs the commands read from standard input.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- SCENE < commands");
            return 2;
        }
        Host host = new Host(Console.Out);
        host.Load(args[0]);
        string line;
        while ((line = Console.In.ReadLine()) != null) host.Run(line);
        return 0;
    }
}
