// Test helper: loads a level as the host does and runs frames and host commands without real-time pacing.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Harness
{
	static bool registered;
	public readonly Commands Commands = new Commands();
	public readonly StringWriter Log = new StringWriter();

	public Harness(string level)
	{
		if(!registered) { Levels.RegisterAll(); registered = true; }
		Console.SetOut(Log);
		Engine.Reset();
		Input.Reset();
		Engine.LoadLevel(level);
	}

	// Runs host commands, stepping frames until each has run.
	public Harness Run(params string[] lines)
	{
		foreach(string line in lines)
		{
			while(!Commands.Ready) Commands.Frame();
			Commands.Run(line);
		}
		while(!Commands.Ready) Commands.Frame();
		return this;
	}

	public Harness Frames(int count)
	{
		for(int i = 0; i < count; i++) Commands.Frame();
		return this;
	}

	public T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
