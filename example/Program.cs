// The start: builds the scene for a feature level (SmartphoneOnly when none is named), then takes
// one command a line on standard input and prints the screen after each:
//   click NAME | type TEXT | tap NAME | drag DX DY | wait SECONDS
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        FeatureLevel level = args.Length > 0 ? (FeatureLevel)Enum.Parse(typeof(FeatureLevel), args[0], true) : FeatureLevel.SmartphoneOnly;
        Player player = new Player(level);
        Console.WriteLine("Frog dissection, " + level + ". Commands: click NAME, type TEXT, tap NAME, drag DX DY, wait SECONDS.");
        Console.Write(Player.Screen());
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            Console.WriteLine("> " + line.Trim());
            Console.Write(player.Do(line));
        }
        Host.Quit();
    }
}
