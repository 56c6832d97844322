// The start: registers the scenes and prefabs, loads the title screen and reads typed commands on standard input.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Game.Register();
            EngineHost.LoadScene("TitleScreen");
            EngineHost.Frame();
            var host = new Host(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line)) break;
                Console.Out.Flush();
            }
            return 0;
        }
    }
}
