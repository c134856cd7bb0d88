using System;

namespace App
{
    static internal class AppShutdown
    {
        /// <summary>
        /// Ends the program at once, from any thread.
        /// </summary>
        static internal void Exit()
        {
            Environment.Exit(0);
        }
    }
}
