/*
 * Each test boots the game the way the player does and drives the new gym screen or the options
 * screen through their own buttons and message windows. BootToNewGymScreen is the common entry: it
 * starts the game and hands back the visible start screen for the test to fill in. The tests then
 * check where play lands, either on the hub with the typed name and location or back on the start
 * screen with a message, and whether a save exists at that point.
 */
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

// Starts the game as the player does (splash scene, then the "MainScreen" scene the host builds) and makes a new gym.
public class PlayerStartTests
{
	public PlayerStartTests()
	{
		Begin("PlayerStartTests");
	}

	/// <summary>
	/// Fails the test at once if the start screen is missing or hidden, so the tests that call it
	/// can use the returned screen without checking.
	/// </summary>
	static PlayerStartScreen BootToNewGymScreen()
	{
		StartGame();
		PlayerStartScreen start = Object.FindObjectOfType<PlayerStartScreen>();
		Assert.NotNull(start);
		Assert.True(SceneView.IsVisible(start.gameObject));
		return start;
	}

	[Fact]
	public void NewGymStartsTheGameOnTheHub()
	{
		PlayerStartScreen start = BootToNewGymScreen();

		start.m_GymNameField.Type("Iron Gym");

		// leaving the selector with Back and opening it again lists each class once
		start.ShowWeightClassSelector(0);
		// Counted on the first opening and compared after Back and a second opening; a list that
		// added its entries again would give a larger count.
		int classes = start.m_ScrollListContentHolder.GetComponentsInChildren<WeightClassSetDescriptor>().Length;
		Press("Back");
		start.ShowWeightClassSelector(0);
		Run();
		Assert.Equal(classes, start.m_ScrollListContentHolder.GetComponentsInChildren<WeightClassSetDescriptor>().Length);

		// three weight classes, each picked from the selector's list
		WeightClassEnums[] picked = new WeightClassEnums[3];
		for (int slot = 0; slot < 3; ++slot)
		{
			start.ShowWeightClassSelector(slot);
			WeightClassSetDescriptor[] choices = start.m_ScrollListContentHolder.GetComponentsInChildren<WeightClassSetDescriptor>();
			Assert.NotEmpty(choices);
			// Picks from the end of the list backwards by slot, so that with five entries slots 0,
			// 1 and 2 take indices 4, 3 and 2, three different classes.
			WeightClassSetDescriptor choice = choices[choices.Length - 1 - slot];
			choice.m_Button.Press();
			SceneBuilder.RunFrames(2);
		}

		// a location: Europe, then its first country
		start.ShowRegionSelector();
		start.SelectRegion(1);
		Button country = start.m_CountriesLists[1].GetComponentInChildren<Button>();
		// The expected location is the country button's name without its "loc_" prefix, compared
		// with the gym's location once the hub shows.
		string location = country.name.Replace("loc_", "");
		country.Press();

		Press("Next");
		Assert.True(ModalWindow.Showing);
		Assert.Equal("PlayerStartConfirmationMessage".GetTranslationWithDefault(), ModalText);
		Singleton<ModalWindow>.Instance.m_RHSButton.Press();
		SceneBuilder.RunFor(1f);

		Assert.Empty(EngineLoop.LoggedExceptions);
		Assert.False(start.gameObject.activeSelf);
		Assert.Equal(EScreen.MAIN, Current);
		Assert.True(SceneView.IsVisible(Flow.FindScreenBaseForScreen(EScreen.MAIN).gameObject));
		Assert.Equal("Iron Gym", PlayerData.GymName);
		Assert.Equal(location, PlayerData.GymLocation);
		// the tutorial has started, and its first stages do not save yet
		Assert.False(TutorialManager.IsIgnoringTutorial);
		Assert.False(TutorialManager.CanSave());
		Assert.False(PlayerData.HasExistingGame());
	}

	[Fact]
	public void RestartContinuesTheSavedGame()
	{
		PlayerStartScreen start = BootToNewGymScreen();
		start.m_GymNameField.Type("Second Gym");
		Press("Next");
		Singleton<ModalWindow>.Instance.m_RHSButton.Press();
		SceneBuilder.RunFor(1f);
		Assert.False(PlayerData.HasExistingGame());

		// the tutorial reaches its first stage that saves
		while (!TutorialManager.CanSave())
		{
			TutorialManager.Advance();
		}
		TutorialStage saved = TutorialManager.Stage;
		Assert.True(PlayerData.HasExistingGame());
		Assert.Empty(EngineLoop.LoggedExceptions);

		// quit and start the player again on the same data folder
		Restart();

		Assert.Empty(EngineLoop.LoggedExceptions);
		// The saved game is continued straight to the hub, so no start screen should be created.
		Assert.False(Object.FindObjectOfType<PlayerStartScreen>() != null);
		Assert.Equal(EScreen.MAIN, Current);
		Assert.Equal("Second Gym", PlayerData.GymName);
		Assert.Equal(saved, TutorialManager.Stage);
	}

	[Fact]
	public void NewGameAfterContinuingASaveShowsTheNewGymScreen()
	{
		StartedGym();
		Restart();
		CloseModals();
		Singleton<UpdateNotesModal>.Instance.Hide();
		Assert.Equal(EScreen.MAIN, Current);

		Press("Options");
		Screen<OptionsScreen>(EScreen.OPTIONS_SCREEN).NewGame();
		Press("Yes");

		Assert.False(PlayerData.HasExistingGame());
		PlayerStartScreen start = Object.FindObjectOfType<PlayerStartScreen>();
		Assert.True(start != null && SceneView.IsVisible(start.gameObject));
		Press("Next");
		// The blank-name message shows that the new gym screen comes back with an empty name
		// field, not the continued gym's name.
		Assert.Equal("BlankGymNameMsg".GetTranslationWithDefault(), ModalText);
		Assert.Empty(EngineLoop.LoggedExceptions);
	}

	[Fact]
	public void BlankGymNameShowsTheBlankNameMessage()
	{
		PlayerStartScreen start = BootToNewGymScreen();

		start.m_GymNameField.Type("");
		Press("Next");

		Assert.True(ModalWindow.Showing);
		Assert.Equal("BlankGymNameMsg".GetTranslationWithDefault(), ModalText);
		Singleton<ModalWindow>.Instance.m_RHSButton.Press();
		SceneBuilder.RunFrames(2);

		// The start screen stays visible under the closed message, so no gym was made from the
		// blank name.
		Assert.False(ModalWindow.Showing);
		Assert.True(SceneView.IsVisible(start.gameObject));
		Assert.Empty(EngineLoop.LoggedExceptions);
	}
}
