using System;

/// <summary>The start: plays both scenes from commands read one a line on standard input.</summary>
public static class Program
{
    public static void Main()
    {
        Host host = new Host();
        Console.Write(host.Screen());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (!host.Command(line))
            {
                Console.WriteLine(Host.Commands);
            }
            Console.Write(host.Screen());
        }
    }
}
