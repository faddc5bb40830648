/*
 * Tests drive the loaded main scene with Driver scripts of wait, click, type, key and show lines,
 * and read what the scene prints from one shared writer. The helpers chain: Boot loads the scene
 * and waits, Register fills and submits the registration form, Login types the same credentials
 * and presses Return, and Restart unloads and boots again on the same persistent data path, so
 * anything saved must come back. Each class starts from the reset scene of SceneTest, and the job
 * classes reach the desktop through OnTheDesktop before each exercises one app.
 */
using System.IO;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

// The boot as a player meets it: the main scene, the intro, the login screen, the desktop.
public class BootTests : SceneTest
{
	/// <summary>
	/// Every Run in a test writes here, so an assertion sees all output since the test began, not
	/// just the last script's.
	/// </summary>
	readonly StringWriter screen = new StringWriter();

	void Run(string script)
	{
		// A new Driver per script is enough because the scene state lives in the static engine,
		// not in the driver.
		new Driver(screen).Run(new StringReader(script));
	}

	void Boot()
	{
		// Boot must come before Register or Login, which act on objects of the loaded scene.
		MainScene.Load(Application.persistentDataPath);
		Run("wait 25");
	}

	void Register()
	{
		// The username and password typed here are the ones Login types, so Login("secret123")
		// after Register succeeds.
		Run("click LoginController LoginController.ShowRegister\nwait 1\ntype registerForm/username agent007\n"
			+ "type registerForm/email agent007@example.org\ntype registerForm/password secret123\n"
			+ "click registerForm AuthRegisterForm.Submit\nwait 5");
	}

	void Login(string password)
	{
		Run("type loginForm/username agent007\ntype loginForm/password " + password + "\nkey Return\nwait 5");
	}

	void Restart()
	{
		// Unloading first means Boot builds a new scene, while the persistent data path set by
		// SceneTest stays the same.
		MainScene.Unload();
		Boot();
	}

	[Fact]
	public void RegisteredAgentLogsInToTheDesktop()
	{
		Boot();
		Register();
		// Registering alone leaves the OS stopped; only the login below starts it.
		Assert.False(OS.GetInstance().isStarted);
		Login("secret123");
		Run("show Welcome");
		Assert.True(OS.GetInstance().isStarted);
		Assert.Contains("agent007", screen.ToString());
	}

	[Fact]
	public void EmptyFieldOrWrongPasswordKeepsTheLoginScreen()
	{
		Boot();
		// Submitting the empty form leaves a message in the form, and Register then still works
		// from the same screen.
		Run("click LoginController LoginController.ShowRegister\nwait 1\nclick registerForm AuthRegisterForm.Submit\nwait 1");
		Assert.Contains("Please enter", Driver.Find("registerForm/message").GetComponent<Text>().text);
		Register();
		// The account exists at this point, so only the password is wrong.
		Login("wrong-one");
		Assert.False(OS.GetInstance().isStarted);
		Assert.Equal("Invalid username or password", Driver.Find("loginForm/message").GetComponent<Text>().text);
	}

	[Fact]
	public void PlayerDataIsSavedAndLoadedBackThroughPlayFab()
	{
		Boot();
		Register();
		Login("secret123");
		PlayerController.GetInstance().playerData.dictionary.targets.Add("saved.example");
		PlayerController.GetInstance().Save();
		// The wait lets one more frame run between Save and Restart.
		Run("wait 1");
		Restart();
		Login("secret123");
		Assert.Contains("saved.example", PlayerController.GetInstance().playerData.dictionary.targets);
	}

	[Fact]
	public void SelectedThemeIsAppliedAndKept()
	{
		Boot();
		Register();
		Login("secret123");
		GameController.GetInstance().SelectTheme(2, true);
		Assert.Equal("Midnight Desktop", GameController.GetInstance().theme.title);
		Run("wait 1");
		Restart();
		Login("secret123");
		// Only the id is checked after the restart, which shows the theme chosen before it was
		// kept.
		Assert.Equal(2, GameController.GetInstance().theme.id);
	}
}

// A terminal tool as a player uses it: on the desktop, through a VPN, a command typed and run.
public class TerminalJobTests : SceneTest
{
	[Fact]
	public void NmapThroughTheVpnListsTheNetworksWmiPaths()
	{
		Driver driver = OnTheDesktop();
		// The connection is made before nmap is launched.
		TurbineC2Registry.GetInstance().GetNetworkByAddress("maski.ramajudicial.gov.co").QuickConnection();
		NMAP nmap = (NMAP)AppManager.GetInstance().LaunchApp("nmap");
		driver.Run(new StringReader("wait 3"));
		// Type replaces the field's whole text, and the Return key below runs it.
		PointerInput.Type(nmap.terminal.input, "nmap");
		driver.Run(new StringReader("key Return\nwait 10"));
		// Passing true includes inactive Text objects, so lines not currently shown are searched
		// too.
		string log = string.Join("\n", nmap.terminal.GetComponentsInChildren<Text>(true).Select(t => t.text));
		Assert.Contains("/despachos_judiciales/reset-feed/", log);
	}
}

// The phone backdoor as a player uses it: the target's MAC opens its phone; an unknown one shows the server's refusal.
public class PhoneJobTests : SceneTest
{
	[Fact]
	public void KnownMacUnlocksThePhoneAndUnknownMacIsRefused()
	{
		Driver driver = OnTheDesktop();
		// Passing true also finds an inactive PhoneRemote; both apps below are launched from this
		// same one.
		PhoneRemote prefab = Object.FindObjectsOfType<PhoneRemote>(true)[0];
		PhoneRemote known = (PhoneRemote)AppManager.GetInstance().LaunchApp(prefab);
		PhoneRemote unknown = (PhoneRemote)AppManager.GetInstance().LaunchApp(prefab);
		driver.Run(new StringReader("wait 1"));
		known.SetInfo("3C:5A:B4:82:17:D0", "Samsung");
		unknown.SetInfo("00:11:22:33:44:55", "Nokia");
		driver.Run(new StringReader("wait 15"));
		Assert.True(known.unlocked);
		Assert.False(unknown.unlocked);
		// The refusal shown on the unknown phone names the MAC it was given.
		Assert.Contains("00:11:22:33:44:55", unknown.phone.errorMsg.text);
	}
}

// The mission center after login: the theaters of the data files on the globe, with their released chapter.
public class MissionJobTests : SceneTest
{
	[Fact]
	public void MissionCenterPlacesTheTheaterAndItsReleasedChapter()
	{
		OnTheDesktop();
		// Assert.Single fails unless there is exactly one theater, and returns it.
		MissionTheater theater = Assert.Single(MissionCenter.GetInstance().theaters);
		Assert.Equal("Operation Paper Trail", theater.title);
		Assert.Equal("PT-01", Assert.Single(theater.chapters).chapterUID);
	}
}
