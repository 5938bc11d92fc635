using System;

// The start: registers the scenes and prefabs, loads the first scene and reads commands from standard input.
public static class Program
{
	public static int Main(string[] args)
	{
		var player = new Player(Console.WriteLine);
		// --bots-panel: the bot tuning panel (ParamBots.showGUI) is shown.
		if (Array.IndexOf(args, "--bots-panel") >= 0) Scenes.BotsPanel();
		args = Array.FindAll(args, a => a != "--bots-panel");
		player.Start(args.Length > 0 ? args[0] : "_menu");
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
			foreach (var output in player.Do(line)) Console.WriteLine(output);
		return 0;
	}
}
