using System;
using UnityEngine;

// Does the engine's part: builds the scene, then runs one typed command a line until the input ends or the game quits.
Example.Build();
string line;
while (!EngineHost.quitting && (line = Console.ReadLine()) != null)
{
    try
    {
        Example.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetBaseException().Message);
    }
}
