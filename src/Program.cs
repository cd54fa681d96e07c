using System;

namespace PopGame
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (PopGame game = new PopGame())
            {
                // Added before Run so mouse and Escape act as touch and Back.
                game.Components.Add(new PhoneStandIn(game));
                game.Run();
            }
        }
    }
}
