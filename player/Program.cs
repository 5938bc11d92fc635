using System;

// The start: registers the scenes and prefabs, loads the first scene and reads commands from standard input.
public static class Program
{
	public static int Main(string[] args)
	{
		var player = new Player(Console.WriteLine);
		player.Start(args.Length > 0 ? args[0] : "_menu");
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
			foreach (var output in player.Do(line)) Console.WriteLine(output);
		return 0;
	}
}
