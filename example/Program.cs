using System;
using UnityEngine;

// The start: one command a line on standard input, each followed by the screen.
Host.Start();
Console.WriteLine(Host.usage);
Console.Write(Host.Screen());
string line;
while (Engine.running && (line = Console.ReadLine()) != null)
{
    Host.Do(line);
    if (Engine.running) Console.Write(Host.Screen());
}
