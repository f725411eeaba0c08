// Unity's part for this project: loads a level, runs frames on the commands typed, one a line, and shows the screen.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Game.Load(args.Length > 0 ? args[0] : "example/levels/1.txt");
            string line;
            while ((line = Console.ReadLine()) != null)
                Console.Write(Game.Run(line));
            PlayerPrefs.Save(); // as Unity does when the game quits
        }
    }
}
