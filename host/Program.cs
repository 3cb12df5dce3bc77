// Super Grav host: the start. The host plays Unity's part: it builds each scene in code as Unity's scene files
// would and runs the frames. `dotnet run --project host -- [script-file]` boots the TitleScreen scene and runs the
// commands (see Driver) from the script file, else from standard input, until quit, the end of input or
// Application.Quit.
using System;
using System.Collections.Generic;
using System.IO;

namespace SuperGrav.Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			try
			{
				Driver.Boot();
				Driver.Run(Lines(args.Length > 0 ? new StreamReader(args[0]) : Console.In), Console.Out, Console.Error);
				UnityEngine.Application.Quit();	// the program ends: as Unity does then, PlayerPrefs are written out
				return 0;
			}
			catch (Exception e)
			{
				// An exception out of the game's code (Unity would log it and go on; here it ends the run visibly).
				Console.Out.Flush();
				Console.Error.WriteLine(e);
				return 1;
			}
		}

		// Read lazily, so commands typed at a terminal run as they come.
		static IEnumerable<string> Lines(TextReader reader)
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				yield return line;
			}
		}
	}
}
