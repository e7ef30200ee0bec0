using System;
using UnityEngine;
using Xunit;

// The stand-in engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a test on a new engine with a scene built by the example, and drives it with the
/// example's commands.
/// </summary>
static class Play
{
	public static void Load(string scene)
	{
		Engine.Reset();
		staticGameSettings.isCup = false;
		Do("load " + scene);
	}

	public static string Do(string command)
	{
		string answer = Commands.Do(command);
		Assert.False(answer.StartsWith("error") || answer.StartsWith("no ") || answer.StartsWith("unknown"), answer);
		return answer;
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			Engine.Frame();
	}

	/// <summary>Runs frames until done or the limit; false when the limit came first.</summary>
	public static bool RunUntil(Func<bool> done, int limit)
	{
		for (int i = 0; i < limit && !done(); i++)
			Engine.Frame();
		return done();
	}

	public static Transform Find(string path)
	{
		return GameObject.Find(path).transform;
	}

	/// <summary>A rally that the given side wins, told to the referee as the ball would.</summary>
	public static void Point(bool red)
	{
		ball.current.serveReady = true;
		ball.current.MakeStrike(Vector2.zero, 0, 1);
		referee.current.scoreTeam(red);
	}
}
