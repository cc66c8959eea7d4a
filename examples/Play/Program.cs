// The start's entry point: sets up the engine's part, loads the Splash scene, then runs one typed command a line.
using System;

namespace FourCrush.Play
{
    public static class Program
    {
        public static void Main()
        {
            PlayHost.Setup();
            PlayHost.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!PlayHost.Execute(line, Console.Out))
                {
                    return;
                }
            }
            PlayHost.Execute("quit", Console.Out);
        }
    }
}
