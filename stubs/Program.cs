// Start of the stand-in platform (see StandInPlatform.cs): shows the screen as text, then taps the
// icon named on each line of standard input, until its end.
using System;

namespace DradeNo.Stubs
{
    static class Program
    {
        static void Main()
        {
            var platform = new StandInPlatform(Console.Out);
            Console.WriteLine(platform.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!platform.Tap(line.Trim()))
                {
                    Console.WriteLine($"No icon \"{line.Trim()}\"; tap one of those shown.");
                }
                Console.WriteLine(platform.Screen());
            }
        }
    }
}
