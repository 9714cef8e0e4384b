// The host's part: starts the game as the engine does on a phone, then takes typed commands.
using System;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Game.Boot();
			Console.WriteLine("started; commands: wait SECONDS | tap NAME | send NAME METHOD [ARG] | show [NAME] | load SCENE | back | quit");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				if (!Game.Execute(line, Console.Out)) break;
			}
			Game.Quit();
			return 0;
		}
	}
}
