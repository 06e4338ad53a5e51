using System;

namespace Velletra.Example
{
    /// <summary>
    /// Plays the Unity player's part: creates the scenes' root objects and runs the player loop.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Velletra example: the player loop is not joined up yet.");
            return 0;
        }
    }
}
