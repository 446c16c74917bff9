using System;
using UnityEngine;

/// <summary>
/// Starts the game and plays the commands on standard input, one a line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Host host = new Host(Console.Out);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            host.Do(line);
        }
        PlayerPrefs.Save();
    }
}
