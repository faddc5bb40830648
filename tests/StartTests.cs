using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void StartLoadsTheSceneAndShowsIt()
	{
		MainScene.Load(Application.persistentDataPath);
		var output = new StringWriter();
		new Driver(output).Run(new StringReader("wait 1\nshow\nquit\n"));
		Assert.Contains("MediaLoader", output.ToString());
		Assert.NotNull(MediaLoader.GetInstance());
		Assert.True(Engine.QuitRequested);
	}
}
