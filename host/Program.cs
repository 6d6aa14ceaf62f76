// The start: does the engine player's part (levels, frame loop in real time) and reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Levels.RegisterAll();
		Engine.LevelLoaded = name => Console.WriteLine("Loaded level " + name);
		Engine.LoadLevel(args.Length > 0 ? args[0] : Engine.LevelName(0));
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while((line = Console.In.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		// Background, so a ReadLine still blocked on input does not keep the process alive after
		// Main returns.
		reader.IsBackground = true;
		reader.Start();
		Commands commands = new Commands();
		Stopwatch clock = Stopwatch.StartNew();
		long frame = 0;
		while(!Engine.quitRequested)
		{
			string line;
			// Typed lines wait in the queue while commands are not Ready; once ready, every queued
			// line runs before the next frame, and a false from Run ends the program.
			while(commands.Ready && lines.TryTake(out line))
				if(!commands.Run(line)) return 0;
			// Input is closed and every line has been taken, so stop.
			if(commands.Ready && lines.IsCompleted) break;
			commands.Frame();
			frame++;
			// Paces frames at 60 a second: frame 3 is due at 3000/60 = 50 ms, so at 40 ms it
			// sleeps 10; when late it skips the sleep and runs on to catch up.
			long ahead = frame * 1000 / 60 - clock.ElapsedMilliseconds;
			if(ahead > 0) Thread.Sleep((int)ahead);
		}
		return 0;
	}
}
