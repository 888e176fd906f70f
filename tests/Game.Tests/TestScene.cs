using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests' shared setup (a fresh engine and data folder, the player's scene with a started gym) and the player's
// actions on the scene (press a button by its label, close the pop-ups, let time pass).
public static class TestScene
{
	// An empty data folder of this name in the temp folder, set as the game's persistent data path.
	public static string DataFolder(string name)
	{
		string dir = Path.Combine(Path.GetTempPath(), name);
		if (Directory.Exists(dir))
		{
			// A folder left by an earlier run of the same name is removed, so the test starts
			// without its save.
			Directory.Delete(dir, true);
		}
		Application.persistentDataPath = dir;
		return dir;
	}

	// A fresh start: the engine loop reset, an empty data folder and, when a seed is given, a fixed random state.
	public static string Begin(string folder, int? seed = null)
	{
		EngineLoop.Reset();
		string dir = DataFolder(folder);
		// Without a seed, Random is not reseeded here.
		if (seed.HasValue)
		{
			Random.InitState(seed.Value);
		}
		return dir;
	}

	// Starts the game as the player does: the splash scene, then the main scene.
	public static void StartGame()
	{
		SceneBuilder.StartGame();
		SceneBuilder.RunFor(2f);
	}

	// Quits and starts the player again on the same data folder.
	public static void Restart()
	{
		// The path is read before Reset and set again after it, so the restarted player finds the
		// same save.
		string dir = Application.persistentDataPath;
		EngineLoop.Reset();
		Application.persistentDataPath = dir;
		StartGame();
	}

	// The player's scene with the new gym screen put away and the tutorial finished (and ignored, when asked).
	public static PlayerStartScreen BuildGymScene(bool ignoreTutorial)
	{
		SceneBuilder.BuildMainScene();
		SceneBuilder.RunFrames(2);
		PlayerStartScreen start = Object.FindObjectOfType<PlayerStartScreen>();
		// The start screen is deactivated so it stays off the scene the test acts on.
		start.gameObject.SetActive(false);
		if (ignoreTutorial)
		{
			TutorialManager.IsIgnoringTutorial = true;
		}
		TutorialManager.Stage = TutorialStage.FINISHED;
		return start;
	}

	// A new gym on the built scene, with the hub showing (its pop-ups left open).
	public static MainScreen OpenGym(bool seenUpdateNotes = true)
	{
		PlayerData.SetPlayerStartData("Iron Den", new WeightClassSet(), "NV");
		if (seenUpdateNotes)
		{
			// When this is skipped, the update notes window shows over the hub.
			PlayerData.SetLastUpdateNotesSeenToCurrent();
		}
		Flow.ShowScreen(EScreen.MAIN);
		Run();
		return Screen<MainScreen>(EScreen.MAIN);
	}

	// A gym started without the tutorial, on the hub with its messages closed.
	public static MainScreen StartedGym(bool seenUpdateNotes = true)
	{
		BuildGymScene(true);
		MainScreen main = OpenGym(seenUpdateNotes);
		CloseModals();
		return main;
	}

	public static ScreenFlowManager Flow
	{
		get { return Singleton<ScreenFlowManager>.Instance; }
	}

	public static EScreen Current
	{
		get { return Flow.m_CurrentScreen; }
	}

	public static string View
	{
		get { return SceneView.Capture().ToString(); }
	}

	public static string ModalText
	{
		get { return Singleton<ModalWindow>.Instance.m_Message.text; }
	}

	public static T Screen<T>(EScreen screen) where T : ScreenBaseComponent
	{
		return (T)Flow.FindScreenBaseForScreen(screen);
	}

	public static void Run()
	{
		SceneBuilder.RunFor(0.5f);
	}

	// Answers the messages with their right-hand button, the scene running 'seconds' after each (not at all for 0).
	public static void CloseModals(float seconds = 0.5f)
	{
		// This repeats until no message is left, so messages queued behind one another are all
		// answered. It has no cap.
		while (ModalWindow.Showing)
		{
			Singleton<ModalWindow>.Instance.m_RHSButton.Press();
			if (seconds > 0f)
			{
				SceneBuilder.RunFor(seconds);
			}
		}
	}

	// Closes the pop-ups: messages, the objective-complete window and the tweet feed
	public static void ClosePopUps()
	{
		CloseModals();
		Singleton<ObjectiveCompleteModal>.Instance.HideModal();
		TweetWindow tweets = Singleton<TweetWindow>.Instance;
		// Hiding the tweets can bring up new messages, so those are answered on each pass.
		while (tweets.m_ModalPanelCanvas.enabled)
		{
			tweets.HideModal();
			Run();
			CloseModals();
		}
	}

	// Presses the visible button with this label, as the player's "click N" does, once the pop-ups over it are closed.
	public static void Press(string label)
	{
		SceneView view = SceneView.Capture();
		Button button = view.FindButton(label);
		// Pop-ups are closed only when the button is not found at first, so a visible button is
		// pressed with the pop-ups left as they are.
		if (button == null)
		{
			ClosePopUps();
			view = SceneView.Capture();
			button = view.FindButton(label);
		}
		Assert.True(button != null, "no button " + label + " in:\n" + view);
		Press(button);
	}

	public static void Press(Button button)
	{
		button.Press();
		Run();
	}

	// The first visible entry of the shared list whose label contains the text.
	public static void PressListEntry(string text = "")
	{
		ClosePopUps();
		SceneView view = SceneView.Capture();
		// With the default empty text, Contains is always true, so the first visible entry in the
		// list is pressed.
		Button button = view.m_Buttons.Find(b => b.transform.IsChildOf(SharedScrollListManager.ContentHolder.transform) && SceneView.Label(b).Contains(text));
		Assert.True(button != null, "no list entry " + text + " in:\n" + view);
		Press(button);
	}

	public static Button Option(TripleButtonOptionsContainer options, int index)
	{
		return options.m_ButtonColourComponents[index].GetComponent<Button>();
	}
}
