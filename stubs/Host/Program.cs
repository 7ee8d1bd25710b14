// Stands in for the Android device as a console program: starts the app, then reads the user's and the device's input on stdin, one command a line (see README).
using System;

namespace Gem2Go.Host
{
	static class Program
	{
		static int Main (string[] args)
		{
			var device = new Device ();
			Console.Write (device.Start ());
			string line;
			while ((line = Console.ReadLine ()) != null) {
				Console.Write (device.Execute (line));
				Console.Out.Flush ();
				if (line.Trim () == "quit")
					break;
			}
			device.Dispose ();
			return 0;
		}
	}
}
