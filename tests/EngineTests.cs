/*
 * Every scene test starts from a reset engine, with the shared settings file removed and
 * Application.persistentDataPath pointed at a new, empty temp directory that Dispose deletes after
 * unloading the scene. Because that engine is one static scene, the assembly attribute turns off
 * parallel runs. LeafJobTests check smaller parts by stepping the engine by hand instead of
 * through a Driver script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using My.Pooling;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The engine stand-in is one static scene: each test starts from an empty one.
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Engine.Reset();
		// File.Delete does not throw when the file is absent; removing it keeps settings saved by
		// one test from reaching the next.
		File.Delete(Path.Combine(MainScene.RepoRoot(), "data", "playerSettings.dat"));
		// The "N" format gives 32 hex digits with no hyphens, so each test gets its own folder
		// name.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	// Boots the main scene, registers agent007 and logs in: the desktop a player meets.
	protected static Driver OnTheDesktop()
	{
		MainScene.Load(Application.persistentDataPath);
		var driver = new Driver(new StringWriter());
		driver.Run(new StringReader("wait 25\nclick LoginController LoginController.ShowRegister\nwait 1\ntype registerForm/username agent007\n"
			+ "type registerForm/email agent007@example.org\ntype registerForm/password secret123\nclick registerForm AuthRegisterForm.Submit\nwait 3\n"
			+ "type loginForm/username agent007\ntype loginForm/password secret123\nkey Return\nwait 5"));
		return driver;
	}

	public void Dispose()
	{
		MainScene.Unload();
		Directory.Delete(Application.persistentDataPath, true);
	}
}

public class LeafJobTests : SceneTest
{
	[Fact]
	public void DropTableSkipsHeaderDropsShortRowsAndKeepsCarriageReturn()
	{
		// The header row is skipped, "/short,rw" has too few fields and is dropped, and rows split
		// on the newline only, so "open" keeps its "\r" while the last row, which has none, gives
		// "locked".
		List<FolderData> rows = DataController.ParseDropTable("dir,rights,owner,type,state\r\n/etc,rw,root,folder,open\r\n/short,rw\r\n/tmp,r,guest,file,locked");
		Assert.Equal(2, rows.Count);
		Assert.Equal("/etc", rows[0].directory);
		Assert.Equal("open\r", rows[0].state);
		Assert.Equal("locked", rows[1].state);
	}

	[Fact]
	public void MediaLoaderCallsBackLaterOnMissAndAtOnceOnHit()
	{
		string file = Path.Combine(Application.persistentDataPath, "note.txt");
		File.WriteAllText(file, "hello");
		string url = new Uri(file).AbsoluteUri;
		MediaLoader loader = new GameObject("MediaLoader").AddComponent<MediaLoader>();
		// One step is needed before GetInstance returns the new loader.
		Engine.Step();
		Assert.Same(loader, MediaLoader.GetInstance());

		var got = new List<string>();
		loader.GetString(url, s => got.Add(s));
		// On a miss the callback does not run during the call; it runs once the engine advances.
		Assert.Empty(got);
		Engine.Run(0.5f);
		Assert.Equal(new[] { "hello" }, got);

		loader.GetString(url, s => got.Add("cached " + s));
		// The second request for the same url is answered during the call, with no engine step.
		Assert.Equal("cached hello", got[1]);
	}

	[Fact]
	public void MediaLoaderDropsEmptyUrlAndReportsErrors()
	{
		MediaLoader loader = new GameObject("MediaLoader").AddComponent<MediaLoader>();
		Engine.Step();
		var got = new List<string>();
		loader.GetString("", s => got.Add(s), e => got.Add("error"));
		loader.GetString(new Uri(Path.Combine(Application.persistentDataPath, "absent.txt")).AbsoluteUri, s => got.Add(s), e => got.Add("error"));
		Engine.Run(0.5f);
		// The empty url calls neither callback, and the missing file calls only the error one, so
		// exactly one entry is recorded.
		Assert.Equal(new[] { "error" }, got);
	}

	[Fact]
	public void MonoPoolReusesFreeObjectsOrCyclesThroughItsQueue()
	{
		var prototype = new GameObject("bullet");
		var holder = new GameObject("pool");
		// The fields are set while the holder is inactive and the pool is used only after it is
		// activated.
		holder.SetActive(false);
		MonoPool list = holder.AddComponent<MonoPool>();
		list.Prototype = prototype;
		list.Capacity = 2;
		list.Pooltype = MonoPool.PoolType.List;
		holder.SetActive(true);
		GameObject a = list.Pool.GetInstance();
		Assert.NotSame(a, list.Pool.GetInstance());
		a.SetActive(false);
		// Deactivating a lets the list pool hand it out again instead of making a new object.
		Assert.Same(a, list.Pool.GetInstance());

		var queue = new QueuePool<GameObject>(() => new GameObject("q"), 2);
		GameObject first = queue.GetInstance();
		queue.GetInstance();
		// With capacity 2 the third request cycles back to the first object.
		Assert.Same(first, queue.GetInstance());

		var fixedPool = new ListPool<GameObject>(() => new GameObject("f"), 1, g => g.activeInHierarchy, false);
		fixedPool.GetInstance();
		// With capacity 1 and that one object taken, the second request gets null.
		Assert.Null(fixedPool.GetInstance());
	}

	[Fact]
	public void TweenCompletesAfterDelayAndDurationButNotOnceKilled()
	{
		CanvasGroup group = new GameObject("panel").AddComponent<CanvasGroup>();
		int completed = 0;
		// Delay 0.5 plus duration 0.5 means completion at 1.0 seconds: not yet at 0.9, done after
		// another 0.2, with alpha at the target 0.
		group.DOFade(0f, 0.5f).SetDelay(0.5f).OnComplete(() => completed++);
		Engine.Run(0.9f);
		Assert.Equal(0, completed);
		Engine.Run(0.2f);
		Assert.Equal(1, completed);
		Assert.Equal(0f, group.alpha);

		group.DOFade(1f, 1f).OnComplete(() => completed++);
		Engine.Run(0.5f);
		group.DOKill();
		Engine.Run(1f);
		Assert.Equal(1, completed);
		// Killed halfway through a 1 second fade, the tween never completes and alpha stays
		// between its start and end.
		Assert.InRange(group.alpha, 0.1f, 0.9f);
	}
}
