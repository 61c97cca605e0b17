using System;
using System.IO;

// The start: builds the scene, then plays one input line at a time from standard input, printing the screen after each.
var host = new Host(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
Host.Frames(1);
Console.Write(host.Screen());
string line;
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    host.Run(line);
    Console.WriteLine("> " + line);
    Console.Write(host.Screen());
}
