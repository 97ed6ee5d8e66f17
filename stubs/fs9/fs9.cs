// Stand-in for Flight Simulator 2004 (fs9.exe): it can be started, prints what it was started
// with and ends. The simulator itself is not rebuilt.
using System;
using System.IO;

class Fs9
{
    static void Main(string[] args)
    {
        Console.WriteLine("fs9 stand-in started in " + Directory.GetCurrentDirectory() + " with: " + string.Join(" ", args));
    }
}
