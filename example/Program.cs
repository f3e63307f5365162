// The start: does the engine's part (scenes, prefabs, frame loop, input) for the game's own code.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("example: not wired yet");
        return 0;
    }
}
