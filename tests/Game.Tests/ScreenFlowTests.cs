/*
 * Tests screen switching, the queued modal window and the localisation helpers on a small scene
 * built by hand. The constructor gives each test a fresh engine and its own data folder, then adds
 * the managers, a footer with four labelled buttons, a modal window and two screens. It runs two
 * frames before any test starts. Tests act through ShowScreen, button onClick handlers and
 * RunFrames, then check visibility, canvas state and label text. Dispose resets the engine loop
 * and deletes the data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenFlowTests : IDisposable
{
    readonly string m_DataPath;

    MonthlyCostsScreen m_Costs;
    CreditsScreen m_Credits;
    FooterButtonsControl m_Footer;
    TextMeshProUGUI m_LHSFullLabel;
    ModalWindow m_Modal;

    public ScreenFlowTests()
    {
        // The Guid suffix gives every test instance a distinct folder name, and Begin deletes any
        // folder already there, so no test reads another's saved data.
        m_DataPath = TestScene.Begin("ScreenFlowTests_" + Guid.NewGuid().ToString("N"));
        BuildScene();
    }

    public void Dispose()
    {
        // Resets the engine before removing the folder; the folder is deleted with its contents,
        // and only if it exists.
        EngineLoop.Reset();
        if (Directory.Exists(m_DataPath))
        {
            Directory.Delete(m_DataPath, true);
        }
    }

    /// <summary>
    /// Builds a screen object whose Canvas is its m_ScreenRoot, with a child Panel; the tests read
    /// the canvas's enabled flag to see whether the screen is shown.
    /// </summary>
    static T AddScreen<T>(EScreen type) where T : ScreenBaseComponent
    {
        GameObject go = new GameObject(typeof(T).Name);
        Canvas canvas = go.AddComponent<Canvas>();
        GameObject panel = new GameObject("Panel");
        panel.transform.SetParent(go.transform);
        T screen = go.AddComponent<T>();
        screen.m_ScreenRoot = canvas;
        screen.m_ScreenType = type;
        // Unity serializes unset strings as empty
        screen.m_ShowAnim = string.Empty;
        screen.m_HideAnim = string.Empty;
        return screen;
    }

    /// <summary>
    /// The label comes back through the out parameter, so the caller can pair it with its button in
    /// ButtonToText and check its text.
    /// </summary>
    static Button AddButton(string name, Transform parent, out TextMeshProUGUI label)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        Button button = go.AddComponent<Button>();
        GameObject text = new GameObject(name + "Text");
        text.transform.SetParent(go.transform);
        label = text.AddComponent<TextMeshProUGUI>();
        return button;
    }

    void BuildScene()
    {
        EngineLoop.BeginScene();

        new GameObject("PlayerData").AddComponent<PlayerData>();
        TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        // The tutorial gets empty stage tables and is marked finished, so the screens behave as
        // they do after the tutorial.
        tutorial.m_StagePointers = new TutorialManager.StagePointer[0];
        tutorial.m_StageModalInfo = new TutorialManager.StageTextTags[0];
        tutorial.m_StageHeaders = new TutorialManager.StageHeaderTag[0];
        tutorial.m_Stage = TutorialStage.FINISHED;
        new GameObject("ScreenFlowManager").AddComponent<ScreenFlowManager>();

        m_Footer = new GameObject("Footer").AddComponent<FooterButtonsControl>();
        TextMeshProUGUI lhs, rhs, rhsFull;
        m_Footer.m_LHSButton = AddButton("LHS", m_Footer.transform, out lhs);
        m_Footer.m_RHSButton = AddButton("RHS", m_Footer.transform, out rhs);
        m_Footer.m_LHSButtonFull = AddButton("LHSFull", m_Footer.transform, out m_LHSFullLabel);
        m_Footer.m_RHSButtonFull = AddButton("RHSFull", m_Footer.transform, out rhsFull);
        // Pairs each footer button with its label; the first test reads "Back" from the full-width
        // left label.
        m_Footer.m_ButtonToText = new[]
        {
            new FooterButtonsControl.ButtonToText { m_Button = m_Footer.m_LHSButton, m_TextItem = lhs },
            new FooterButtonsControl.ButtonToText { m_Button = m_Footer.m_RHSButton, m_TextItem = rhs },
            new FooterButtonsControl.ButtonToText { m_Button = m_Footer.m_LHSButtonFull, m_TextItem = m_LHSFullLabel },
            new FooterButtonsControl.ButtonToText { m_Button = m_Footer.m_RHSButtonFull, m_TextItem = rhsFull },
        };

        m_Modal = new GameObject("ModalWindow").AddComponent<ModalWindow>();
        m_Modal.m_Root = m_Modal.gameObject.AddComponent<Canvas>();
        m_Modal.m_Message = new GameObject("Message").AddComponent<TextMeshProUGUI>();
        m_Modal.m_LHSButton = AddButton("ModalLHS", m_Modal.transform, out m_Modal.m_LHSButtonText);
        m_Modal.m_RHSButton = AddButton("ModalRHS", m_Modal.transform, out m_Modal.m_RHSButtonText);

        m_Costs = AddScreen<MonthlyCostsScreen>(EScreen.MONTHLY_COSTS);
        m_Credits = AddScreen<CreditsScreen>(EScreen.CREDITS);
        // Two credits give the credits screen entries to show.
        m_Credits.m_Credits = new[] { new Credit { m_Name = "A" }, new Credit { m_Name = "B" } };

        EngineLoop.EndScene();
        // Two frames after EndScene let the new components run their startup before any test.
        RunFrames(2);
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            // Each frame is 0.05 s, so RunFrames(10) covers 0.5 s, the same time as TestScene.Run.
            EngineLoop.Step(0.05f);
        }
    }

    [Fact]
    public void ShowScreenHidesTheOldScreenAndShowsTheNewOneWithItsFooter()
    {
        ScreenFlowManager flow = ScreenFlowManager.Instance;
        flow.ShowScreen(EScreen.CREDITS);
        RunFrames(10);

        // Tells the costs screen which screen it replaced, so its footer Back leads to CREDITS, as
        // the asserts further down check.
        m_Costs.SetScreenReplaced(EScreen.CREDITS);
        flow.ShowScreen(EScreen.MONTHLY_COSTS);
        RunFrames(10);

        Assert.Equal(EScreen.MONTHLY_COSTS, flow.m_CurrentScreen);
        Assert.False(m_Credits.IsVisible);
        Assert.False(m_Credits.m_ScreenRoot.enabled);
        Assert.True(m_Costs.IsVisible);
        Assert.True(m_Costs.m_ScreenRoot.enabled);
        Assert.True(m_Footer.m_LHSButtonFull.gameObject.activeSelf);
        // The right full-width button is hidden: the footer offers only Back.
        Assert.False(m_Footer.m_RHSButtonFull.gameObject.activeSelf);
        Assert.Equal("Back", m_LHSFullLabel.text);

        // The footer's Back returns to the screen the costs replaced
        m_Footer.m_LHSButtonFull.onClick.Invoke();
        RunFrames(10);

        Assert.Equal(EScreen.CREDITS, flow.m_CurrentScreen);
        Assert.True(m_Credits.IsVisible);
        Assert.False(m_Costs.IsVisible);
        Assert.False(m_Costs.m_ScreenRoot.enabled);
        Assert.Empty(EngineLoop.LoggedExceptions);
    }

    [Fact]
    public void ModalQueryCallsTheChosenActionAndQueuesTheNextMessage()
    {
        int yes = 0, no = 0;
        // The left button is "No" and the right is "Yes". The message sent while the query is
        // still showing waits in a queue and does not replace the query.
        ModalWindow.ShowQuery("ReleaseCoachQuery", "No", () => no++, "Yes", () => yes++);
        ModalWindow.ShowMessage("Your gym has been saved.");

        Assert.True(ModalWindow.Showing);
        Assert.True(m_Modal.m_Root.enabled);
        Assert.True(m_Modal.m_LHSButton.gameObject.activeSelf);
        Assert.Equal("Yes", m_Modal.m_RHSButtonText.text);

        // The right button runs the "Yes" action once, and then the queued message takes the
        // window's place.
        m_Modal.m_RHSButton.onClick.Invoke();

        Assert.Equal(1, yes);
        Assert.Equal(0, no);

        // The queued message follows, with a single button
        Assert.True(ModalWindow.Showing);
        Assert.Equal("Your gym has been saved.", m_Modal.m_Message.text);
        Assert.False(m_Modal.m_LHSButton.gameObject.activeSelf);

        // The second press empties the queue and disables the root canvas. The yes count stays at
        // 1, so the message's button runs no query action.
        m_Modal.m_RHSButton.onClick.Invoke();
        Assert.False(ModalWindow.Showing);
        Assert.False(m_Modal.m_Root.enabled);
        Assert.Equal(1, yes);
    }

    [Fact]
    public void TermsAreFilledWithNumbersNamesAndMoney()
    {
        // Costs get thousands separators, with the minus before the dollar sign. Eighteen months
        // splits into 1 year 6 months, and an unknown term comes back as its own key.
        Assert.Equal("$12,345", LocUtils.GetCostString(12345));
        Assert.Equal("-$1,234", (-1234).GetCostString());
        Assert.Equal("Release Jo Smith from the gym?", LocUtils.GetTermTranslationWithParameters("ReleaseCoachQuery", new List<string> { "Jo Smith" }));
        Assert.Equal("Round 2 of 3", LocUtils.GetTermTranslationWithParameters("RoundScreenRoundsFormat",
            new List<Pair<string, string>> { new Pair<string, string>("round", "2"), new Pair<string, string>("roundsTotal", "3") }));
        Assert.Equal("1 year 6 months", LocUtils.ConvertMonthsToMonthsAndYears(18));
        Assert.Equal("NoSuchTerm", LocUtils.GetTranslationWithDefault("NoSuchTerm"));
    }
}
