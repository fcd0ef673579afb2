// Stand-in for ITMLaunch.exe, the main SmartPin program, which can't be had here: it only prints
// the folder it was started in and its arguments, so that a launch from the tray can be seen.
using System;
using System.IO;

namespace ITMLaunch
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("ITMLaunch started in {0} with arguments [{1}]", Directory.GetCurrentDirectory(), string.Join(" ", args));
        }
    }
}
