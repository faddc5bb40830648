/*
 * Loads the main scene, runs a short script, and checks the booting text is printed and quitting
 * is requested.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void StartShowsTheIntroAndQuits()
	{
		MainScene.Load(Application.persistentDataPath);
		var output = new StringWriter();
		new Driver(output).Run(new StringReader("wait 1\nshow\nquit\n"));
		Assert.Contains("txt  \"Booting System\"", output.ToString());
		Assert.True(Engine.QuitRequested);
	}
}
