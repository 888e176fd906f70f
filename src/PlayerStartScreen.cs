/*
 * Runs the new-player setup screen, which collects a gym name, three weight classes and a home
 * location chosen either from a region and then a country or from a list of US states. OnEnable
 * decides whether the screen is needed: with no saved game, or when a new game is forced every
 * run, it resets every choice to its defaults, and otherwise it goes straight to the main screen.
 * SetVisibleStage switches between the name page and the picker pages by toggling
 * inspector-configured object groups and rewiring the footer button. Each picker writes into the
 * shared fields m_CurrentWeightClassSet, m_CurrentLocation and m_CurrentState and then returns to
 * the name page. Confirming runs SaveAndStartGame, then a modal query, then ActuallySave, which
 * writes the choices to PlayerData and ends in either CleanUp or StartWithoutTutorial. The region,
 * country and state lists are built once and cached by flags, but their click listeners are bound
 * again each time a list is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using I2.Loc;
using MovementEffects;
using UnityEngine.Events;
using System;

public class PlayerStartScreen : MonoBehaviour 
{
    /// <summary>
    /// SetVisibleStage applies every entry whose m_Stage matches, so several entries may share one
    /// stage. Each matching entry turns its m_Visible objects on and its m_Hidden objects off.
    /// </summary>
    [System.Serializable]
    public class VisibleForStage
    {
        public EScreenStage m_Stage = EScreenStage.GYM_NAME;
        public GameObject[] m_Visible = null;
        public GameObject[] m_Hidden = null;
    }

    /// <summary>
    /// In SetVisibleStage, Back from COUNTRY_SELECTION goes to REGION_SELECTION, and Back from
    /// every other picker stage goes to GYM_NAME.
    /// </summary>
    public enum EScreenStage
    {
        GYM_NAME,
        WEIGHT_CLASS_SELECTION,
        COUNTRY_SELECTION,
        STATE_SELECTION,
        REGION_SELECTION
    }

    public VisibleForStage[] m_StageVisibility = null;

    /// <summary>
    /// When m_CurrentLocation holds this value, the saved location is m_CurrentState instead, and
    /// the state button holder is shown.
    /// </summary>
    const string USA = "USA";



    ScreenFlowManager m_ScreenFlowManager = null;
    public InputField m_GymNameField = null;
    /// <summary>
    /// Holds the three chosen classes, in slots 0 to 2 to match the label arrays. SetStartingValues
    /// replaces it with a fresh set, and its entries are sorted just before saving.
    /// </summary>
    WeightClassSet m_CurrentWeightClassSet = new WeightClassSet();
    public TextMeshProUGUI[] m_SelectedWeightClassName = new TextMeshProUGUI[3];
    public TextMeshProUGUI[] m_SelectedWeightClassDescription = new TextMeshProUGUI[3];
    public TextMeshProUGUI m_SelectedCountryName = null;
    public TextMeshProUGUI m_SelectedStateName = null;
    public GameObject m_ScrollListContentHolder = null;
    public GameObject m_WeightClassView = null;
    public GameObject m_WeightClassPrefab = null;
    public GameObject m_MainView = null;
    public GameObject m_CountriesScrollListContentHolder = null;
    public GameObject[] m_CountriesLists = null;
    public GameObject m_CountriesView = null;
    public GameObject m_CountriesPrefab = null;
    public GameObject m_StatesScrollListContentHolder = null;
    public GameObject m_StatesView = null;
    public GameObject m_StatesButtonHolder = null;
    public string m_ConfirmationMessage = "PlayerStartConfirmationMessage";
    public string m_PlayTutorialQuery = "PlayerStartPlayTutorialQuery";
    /// <summary>
    /// Added to the bank balance at most once, because ActuallySave sets it back to zero after
    /// applying it.
    /// </summary>
    int m_StartBoost = 0;
    public string m_CurrentLocation = USA;
    public string m_CurrentState = "NV";

    /// <summary>
    /// One flag per region index, so only region indexes 0 to 7 are accepted by the country
    /// methods. Because the field is serialized, a flag set while editing is kept with the object,
    /// and a list built then is not built again at runtime.
    /// </summary>
    [SerializeField] bool[] m_PopulatedCountries = new bool[8];
    [SerializeField] bool m_PopulatedRegions = false;
    public GameObject m_RegionsScrollListContentHolder;

    /// <summary>
    /// Reset on every enable and set once the state list has been built.
    /// </summary>
    bool m_PopulatedStates = false;

    /// <summary>
    /// Order of entries in the weight-class picker. Classes already held by the other two slots are
    /// skipped.
    /// </summary>
    public static WeightClassEnums[] m_WeightClassDisplayOrder = {WeightClassEnums.AtomweightWomens, WeightClassEnums.StrawweightWomens,
                           WeightClassEnums.FlyweightWomens, WeightClassEnums.Flyweight,
                           WeightClassEnums.BantamweightWomens, WeightClassEnums.Bantamweight,
                           WeightClassEnums.FeatherweightWomens, WeightClassEnums.Featherweight,
                           WeightClassEnums.Lightweight,
                           WeightClassEnums.Welterweight,
                           WeightClassEnums.Middleweight,
                           WeightClassEnums.LightHeavyweight,
                           WeightClassEnums.Heavyweight};

    public void SetStartBoost(int startBoost)
    {
        m_StartBoost = startBoost;
    }

	/// <summary>
	/// Runs each time the screen is activated. This is the entry point that chooses between setting
	/// up a new player and skipping straight to the main screen.
	/// </summary>
	void OnEnable () 
    {
        // Cached for CleanUp and StartWithoutTutorial.
        m_ScreenFlowManager = ScreenFlowManager.Instance;

        m_PopulatedStates = false;

        HelpButtonControl.Hide();
        ScreenshotButtonVisibility.Hide();

        // The setup screen is only used when there is no saved game or when a new game is forced
        // on every run.
        if (!PlayerData.HasExistingGame() || PlayerData.Instance.m_NewGameEveryRun)
        {
            TutorialHeader.Hide();
            ScreenHeaderControl.SetActive(false);

            var canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.enabled = true;
            }

            SetStartingValues();
            // Keeps the tutorial header from showing while this screen is up. CleanUp allows it
            // again.
            TutorialHeader.SetCanShow(false);
        }
        else
        {
            // A game already exists, so the screen skips setup, shows the main screen and
            // deactivates itself.
            CleanUp();
        }
	}

    /// <summary>
    /// Called from the Yes button of the confirmation query.
    /// </summary>
    void ActuallySave()
    {
        // For example, a location of "USA" with state "NV" saves "NV", while any other country
        // code is saved as it is.
        string location = m_CurrentLocation;
        if (m_CurrentLocation == USA)
        {
            location = m_CurrentState;
        }

        m_CurrentWeightClassSet.SortWeightClasses();
        PlayerData.SetPlayerStartData(m_GymNameField.text, m_CurrentWeightClassSet, location);

        ScreenFlowManager.Instance.ShowShortLivedBacking();

        if (m_StartBoost > 0)
        {
            PlayerData.BankBalance += m_StartBoost;
            m_StartBoost = 0;
        }

        // A player who has never played the tutorial starts with it through CleanUp. Otherwise the
        // player is asked: "No" skips it through StartWithoutTutorial and "Yes" replays it through
        // CleanUp.
        if (!TutorialManager.HasPlayedTutorialBefore())
        {
            CleanUp();
        }
        else
        {
            ModalWindow.ShowQuery(m_PlayTutorialQuery, "No", StartWithoutTutorial, "Yes", CleanUp);
        }
    }
    
    /// <summary>
    /// Bound to the Next footer button on the GYM_NAME page. The blank-name check only runs when a
    /// name field is assigned.
    /// </summary>
    void SaveAndStartGame()
    {
        if (m_GymNameField != null && m_GymNameField.text == string.Empty)
        {
            ModalWindow.ShowMessage("BlankGymNameMsg", "Confirm");
        }
        else
        {
            // The No choice has a null callback, so the player stays on this screen to keep
            // editing.
            ModalWindow.ShowQuery(m_ConfirmationMessage, "No", null, "Yes", ActuallySave);
        }
    }

	/// <summary>
	/// Resets the tutorial and lets its header show again, then goes to the main screen and
	/// deactivates this object.
	/// </summary>
	void CleanUp()
	{
        TutorialManager.Reset();
        TutorialHeader.SetCanShow(true);
        m_ScreenFlowManager.ShowScreen(EScreen.MAIN);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks the tutorial as both ignored and finished, and leaves the tutorial header hidden.
    /// </summary>
    private void StartWithoutTutorial()
    {
        TutorialManager.IsIgnoringTutorial = true;
        TutorialManager.Stage = TutorialStage.FINISHED;
        TutorialHeader.SetCanShow(false);
        m_ScreenFlowManager.ShowScreen(EScreen.MAIN);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Accepts a null or empty array and does nothing in that case.
    /// </summary>
    void SetObjectsVisibility(GameObject[] objs, bool vis)
    {
        if (objs == null || objs.Length == 0)
            return;

        for(int ii = 0; ii < objs.Length; ++ii)
        {
            Utils.SetObjectActive(objs[ii], vis);
        }
    }

    /// <summary>
    /// Shows the page for one stage and sets the matching footer button. Entries for other stages
    /// are left as they are, so the configured groups need to hide each other's objects.
    /// </summary>
    public void SetVisibleStage(EScreenStage stage)
    {
        if (m_StageVisibility != null && m_StageVisibility.Length > 0)
        {
            for(int ii = 0; ii < m_StageVisibility.Length; ++ii)
            {
                var vis = m_StageVisibility[ii];
                if (vis != null)
                {
                    if (vis.m_Stage == stage)
                    {
                        SetObjectsVisibility(vis.m_Visible, true);
                        SetObjectsVisibility(vis.m_Hidden, false);
                    }
                }
            }
        }

        if (m_StatesButtonHolder != null)
        {
            // Shown only when the chosen country is the USA value, so the state picker is
            // reachable only in that case.
            m_StatesButtonHolder.SetActive(m_CurrentLocation == USA);
        }

        // Each case sets a single footer side: Next on the right for the name page, or Back on the
        // left for the pickers.
        switch(stage)
        {
            case EScreenStage.GYM_NAME:
            {
                FooterButtonsControl.SetRHSButtonFull("Next", SaveAndStartGame, ColourPaletteType.POSITIVE_BUTTON);
            }
            break;
            case EScreenStage.WEIGHT_CLASS_SELECTION:
            case EScreenStage.STATE_SELECTION:
            case EScreenStage.REGION_SELECTION:
            {
                FooterButtonsControl.SetLHSButtonFull("Back", BackToMain, ColourPaletteType.NEGATIVE_BUTTON);
            }
            break;
            case EScreenStage.COUNTRY_SELECTION:
            {
                FooterButtonsControl.SetLHSButtonFull("Back", BackToRegionSelection, ColourPaletteType.NEGATIVE_BUTTON);
            }
            break;
            default:
            break;
        }
    }

    /// <summary>
    /// The index argument is the slot being changed, from 0 to 2.
    /// </summary>
    public void ShowWeightClassSelector(int index)
    {
        if (m_ScrollListContentHolder != null && m_WeightClassPrefab != null)
        {
            // show the screen first, then load the options in
            SetVisibleStage(EScreenStage.WEIGHT_CLASS_SELECTION);
            // Removes the entries left from any previous opening before the list is rebuilt.
            Utils.DestroyChildren(m_ScrollListContentHolder);

            // The values of first and last name the two other slots. Index 0 gives slots 1 and 2,
            // index 1 gives 0 and 2, and index 2 gives 0 and 1.
            int first = 0;
            int last = 2;
            if (index == 0)
            {
                first = 1;
            }
            else if (index == 2)
            {
                last = 1;
            }

            // go through the menu specific list
            for (int ii = 0; ii < m_WeightClassDisplayOrder.Length; ++ii)
            {
                WeightClassEnums wcEnum = m_WeightClassDisplayOrder[ii];
                // Leaves out the classes held by the other two slots, so a class cannot be picked
                // twice. The slot's own current class stays in the list.
                if (wcEnum != m_CurrentWeightClassSet[first] && wcEnum != m_CurrentWeightClassSet[last])
                {
                    AddWeightClassSetToScrollList(index, wcEnum);
                }
            }
        }
    }

    /// <summary>
    /// Each entry is named "weightClass_" followed by the class's integer value. Its descriptor
    /// receives the slot index, the class and this screen.
    /// </summary>
    public void AddWeightClassSetToScrollList(int choiceIndex, WeightClassEnums wcEnum)
    {
        if (m_ScrollListContentHolder != null && m_WeightClassPrefab != null)
        {
            GameObject weightClassObject = Utils.CreateNewPrefabObjectAsChildOfThisObject(ref m_ScrollListContentHolder, ref m_WeightClassPrefab, ("weightClass_" + (int)wcEnum));
            if (weightClassObject != null)
            {
                WeightClassSetDescriptor wcInfo = weightClassObject.GetComponent<WeightClassSetDescriptor>();
                if (wcInfo)
                {
                    wcInfo.SetData(choiceIndex, wcEnum, this);
                }
            }
        }
    }

    /// <summary>
    /// The region list is built only once, but its button clicks are bound again on every opening.
    /// </summary>
    public void ShowRegionSelector()
    {
        if (m_RegionsScrollListContentHolder != null && m_CountriesPrefab != null)
        { 
            // show the screen first, then load the options in
            SetVisibleStage(EScreenStage.REGION_SELECTION);

            if (!m_PopulatedRegions)
            {
                PopulateRegions();
            }

            RefreshRegionButtonClicks();
        }
    }

    /// <summary>
    /// When called in the editor outside play mode, loads the balance data first. Without
    /// clearFirst, entries are added after any existing children.
    /// </summary>
    public void PopulateRegions(bool clearFirst = false)
    {
        if(Application.isEditor && !Application.isPlaying)
        {
            BalanceDatabase.Instance.LoadData();
        }

        if (clearFirst)
        {
            Utils.DestroyChildren(m_RegionsScrollListContentHolder);
        }

        var regions = BalanceDatabase.Regions.MenuRegions;
        for (int ii = 0; ii < regions.Count; ++ii)
        {
            AddRegionToContentHolder(regions[ii], m_RegionsScrollListContentHolder, ii);
        }

        m_PopulatedRegions = true;

    }

    /// <summary>
    /// Listeners added with AddListener are not saved with the scene, so buttons built while
    /// editing have none until this binds them. Buttons are matched to regions by child order, and
    /// any extra buttons or regions are skipped.
    /// </summary>
    void RefreshRegionButtonClicks()
    {
        if (m_RegionsScrollListContentHolder != null)
        {
            var buttons = m_RegionsScrollListContentHolder.GetComponentsInChildren<Button>();

            var regions = BalanceDatabase.Regions.MenuRegions;
            if (buttons != null && regions != null)
            {
                for (int ii = 0; ii < buttons.Length && ii < regions.Count; ++ii)
                {
                    var button = buttons[ii];
                    if (button != null)
                    {
                        button.onClick.RemoveAllListeners();
                        // Copies the index into a per-iteration local, so each lambda keeps its
                        // own value instead of sharing the loop variable.
                        int copyInt = ii;
                        button.onClick.AddListener(() => SelectRegion(copyInt));
                    }
                }
            }
        }
    }

    /// <summary>
    /// The label is the TextMeshPro component on the prefab's first child, translated from the term
    /// "Locations/" plus the region name.
    /// </summary>
    private void AddRegionToContentHolder(RegionForMenu regionForMenu, GameObject contentHolder, int index)
    {
        if (regionForMenu != null && contentHolder != null && m_CountriesPrefab != null)
        {
            GameObject locObject = Utils.CreateNewPrefabObjectAsChildOfThisObject(ref contentHolder, ref m_CountriesPrefab, ("loc_" + regionForMenu.Name), false);
            if (locObject != null)
            {
                if (locObject.transform.childCount > 0)
                {
                    var buttonLabel = locObject.transform.GetChild(0);
                    if (buttonLabel != null)
                    {
                        var text = buttonLabel.GetComponent<TextMeshProUGUI>();
                        if (text != null)
                        {
                            // We need to do this incase we're refreshing to a different language
                            string loc = "Locations/" + regionForMenu.Name;
                            text.SetTranslatedStringOnUI(loc);
                            if (Application.isEditor)
                            {
                                // In the editor, the same term is also set on a Localize
                                // component, which is added if it is missing.
                                var mutlilang = text.GetOrAddComponent<Localize>();
                                if (mutlilang != null)
                                {
                                    mutlilang.SetTerm(loc);
                                }
                            }
                        }
                    }
                }

                var button = locObject.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                    int copyInt = index;
                    button.onClick.AddListener(() => SelectRegion(copyInt));
                }
            }
        }
    }

    public void SelectRegion(int index)
    {
        ShowCountrySelector(index);
        gameObject.PlayButtonClick();
    }

    /// <summary>
    /// Shows the page first, then activates only this region's country list, builds that list if
    /// its flag is unset, and binds its buttons again.
    /// </summary>
    void ShowCountrySelector(int index)
    {
        if (BalanceDatabase.Regions.MenuRegions.Count < index || index < 0)
        {
            return;
        }

        var region = BalanceDatabase.Regions.MenuRegions[index];
        if (region != null && m_CountriesScrollListContentHolder != null && m_CountriesPrefab != null)
        {
            // show the screen first, then load the options in
            SetVisibleStage(EScreenStage.COUNTRY_SELECTION);
            ShowRegionCountryList(index);

            // The upper bound of 8 matches the length of m_PopulatedCountries.
            if (index >= 0 && index < 8 && !m_PopulatedCountries[index])
            {
                PopulateCountryList(index);
            }

            RefreshCountryButtonClicks(index);
        }
    }

    /// <summary>
    /// Each button gets its location code back from its object name. For example, "loc_NV" becomes
    /// "NV", using the prefix written by AddLocationToContentHolder.
    /// </summary>
    void RefreshCountryButtonClicks(int index)
    {
        if (m_CountriesLists != null && index >= 0 && index < m_CountriesLists.Length)
        {
            var container = m_CountriesLists[index];
            if (container == null)
            {
                return;
            }

            var buttons = container.GetComponentsInChildren<Button>();

            var regions = BalanceDatabase.Regions.MenuRegions;
            if (buttons != null && regions != null && index < regions.Count)
            {
                var region = regions[index];
                if (region == null)
                {
                    return;
                }

                for (int ii = 0; ii < buttons.Length; ++ii)
                {
                    var button = buttons[ii];
                    if (button != null)
                    {
                        button.onClick.RemoveAllListeners();
                        // strip off the 'loc_'
                        var copyStr = button.name.Replace("loc_", string.Empty);
                        button.onClick.AddListener(() => SelectLocation(copyStr));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Toggles both each list and its parent object, so only the scroll view at the given index
    /// stays active. An index outside 0 to 7 changes nothing.
    /// </summary>
    void ShowRegionCountryList(int index)
    {
        if (index >= 0 && index < 8)
        {
            // Loop over all country lists
            for (int i = 0; i < m_CountriesLists.Length; i++)
            {
                var currentObject = m_CountriesLists[i];
                if (currentObject != null)
                {
                    var scrollRect = currentObject.transform.parent;
                    if (scrollRect != null)
                    {
                        Utils.SetObjectActive(scrollRect.gameObject, i == index);
                    }

                    // Turn on the list with the specified index
                    Utils.SetObjectActive(m_CountriesLists[i], i == index);
                }
            }
        }
    }

    /// <summary>
    /// The populated flag is set before the entries are built. Entries are sorted by their
    /// translated names and keyed by their location codes.
    /// </summary>
    public void PopulateCountryList(int index, bool clearFirst = false)
    {
        if(Application.isEditor && !Application.isPlaying)
        {
            BalanceDatabase.Instance.LoadData();
        }

        if (BalanceDatabase.Regions == null || BalanceDatabase.Regions.MenuRegions.Count < index)
        {
            return;
        }

        if (clearFirst)
        {
            Utils.DestroyChildren(m_CountriesLists[index]);
        }

        m_PopulatedCountries[index] = true;

        // go through the menu specific list
        var region = BalanceDatabase.Regions.MenuRegions[index];
        if (region != null)
        {
            List<string> locations = new List<string>(); 
            if(region.Locations != null)
            {
                for(int i=0;i < region.Locations.Length;i++)
                {
                    locations.Add(region.Locations[i]);
                }
            }

            // Create some some pairs so we can sort this alphabetically, but still map the abbreviations to it
            List<Pair<string, string>> localisations = new List<Pair<string, string>>();
            for (int ii = 0; ii < locations.Count; ++ii)
            {
                // First holds the location code and Second holds its translated name, which is
                // used only for sorting.
                localisations.Add(new Pair<string, string>(locations[ii], locations[ii].GetLocationString()));
            }
            localisations.Sort((x, y) => x.Second.CompareTo(y.Second));

            // Add every location to the scroll view
            for (int ii = 0; ii < localisations.Count; ++ii)
            {
                AddLocationToContentHolder(localisations[ii].First, m_CountriesLists[index]);
            }
        }
    }

    /// <summary>
    /// Builds the sorted state list once per enable, using the same pairing and sorting as
    /// PopulateCountryList.
    /// </summary>
    public void ShowStateSelector()
    {
        if (m_StatesScrollListContentHolder != null && m_CountriesPrefab != null)
        {
            // show the screen first, then load the options in
            SetVisibleStage(EScreenStage.STATE_SELECTION);

            if (!m_PopulatedStates)
            {
                List<string> locations = BalanceDatabase.Regions.GetListOfLocations(2);

                // Create some some pairs so we can sort this alphabetically, but still map the abbreviations to it
                List<Pair<string, string>> localisations = new List<Pair<string, string>>();
                for (int ii = 0; ii < locations.Count; ++ii)
                {
                    localisations.Add(new Pair<string, string>(locations[ii], locations[ii].GetLocationString()));
                }
                localisations.Sort((x, y) => x.Second.CompareTo(y.Second));

                // Add every location to the scroll view
                for (int ii = 0; ii < localisations.Count; ++ii)
                {
                    AddLocationToContentHolder(localisations[ii].First, m_StatesScrollListContentHolder);
                }

                // Cache that we've populated the states
                m_PopulatedStates = true;
            }
        }
    }

    /// <summary>
    /// Names the entry "loc_" plus the code, which RefreshCountryButtonClicks depends on. The label
    /// text comes from GetLocationString, and in the editor a Localize term "Locations/" plus the
    /// code is also set.
    /// </summary>
    public void AddLocationToContentHolder(string loc, GameObject contentHolder)
    {
        if (contentHolder != null && m_CountriesPrefab != null)
        {
            GameObject locObject = Utils.CreateNewPrefabObjectAsChildOfThisObject(ref contentHolder, ref m_CountriesPrefab, ("loc_" + loc), false);
            if (locObject != null)
            {
                if (locObject.transform.childCount > 0)
                {
                    var buttonLabel = locObject.transform.GetChild(0);
                    if (buttonLabel != null)
                    {
                        var text = buttonLabel.GetComponent<TextMeshProUGUI>();
                        if (text != null)
                        {
                            text.SetTranslatedStringOnUI(loc.GetLocationString());
                        }

                        if (Application.isEditor)
                        {
                            var localiseText = buttonLabel.GetComponent<RectTransform>();

                            if (localiseText != null)
                            {
                                var localise = localiseText.GetOrAddComponent<Localize>();
                                if (localise != null)
                                {
                                    string term = "Locations/" + loc;
                                    localise.SetTerm(term);
                                }
                            }
                        }
                    }
                }

                var button = locObject.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.RemoveAllListeners();
                    var copyStr = loc;
                    button.onClick.AddListener(() => SelectLocation(copyStr));
                }
            }
        }
    }

    /// <summary>
    /// A two-character code counts as a US state. For example, "NV" sets the state to NV and the
    /// location to USA, while any other code sets only the location and keeps the state.
    /// </summary>
    public void SelectLocation(string loc)
    {
        // if it's a state
        if (loc.Length == 2)
        {
            m_CurrentState = loc;
            m_CurrentLocation = USA;
        }
        else
        {
            m_CurrentLocation = loc;
        }

        // Both labels are refreshed every time, so the state label keeps showing the last chosen
        // state even when a country is picked.
        m_SelectedCountryName.SetTranslatedStringOnUI(m_CurrentLocation.GetLocationString());
        m_SelectedStateName.SetTranslatedStringOnUI(m_CurrentState.GetLocationString());

        // Afterwards the screen returns to the name page and plays the click sound.
        BackToMain();
        gameObject.PlayButtonClick();
    }

    void BackToMain()
    {
        EScreenStage stage = EScreenStage.GYM_NAME;
        SetVisibleStage(stage);
    }

    void BackToRegionSelection()
    {
        SetVisibleStage(EScreenStage.REGION_SELECTION);
    }

    /// <summary>
    /// Writes only when the index fits the set. Each label array is checked separately, and the
    /// description key is the class's short name followed by "DescAbbr".
    /// </summary>
    public void SetWeightClassFromIndex(int index, WeightClassEnums weightClass)
    {
        if (m_CurrentWeightClassSet.Count > index && index >= 0)
        {
            m_CurrentWeightClassSet[index] = weightClass;

            var longName = WeightClassNames.GetLongName(weightClass);
            var longDesc = WeightClassNames.GetName(weightClass) + "DescAbbr";

            if (m_SelectedWeightClassName != null && m_SelectedWeightClassName.Length > index)
            {
                m_SelectedWeightClassName[index].SetTranslatedStringOnUI(longName);
            }

            if (m_SelectedWeightClassDescription != null && m_SelectedWeightClassDescription.Length > index)
            {
                m_SelectedWeightClassDescription[index].SetTranslatedStringOnUI(longDesc);
            }
        }

        // Runs even for an invalid index, so the screen always returns to the name page and the
        // picker is always cleared.
        BackToMain();

        // cleanup the scroll area
        Utils.DestroyChildren(m_ScrollListContentHolder);
    }

    /// <summary>
    /// Called from OnEnable for a new player to reset every choice to its default.
    /// </summary>
    private void SetStartingValues()
    {
        m_CurrentWeightClassSet = new WeightClassSet();
        m_CurrentLocation = USA;
        m_CurrentState = "NV";

        // Sends each default class through SetWeightClassFromIndex so that the slot labels are
        // filled in. Each call also returns to the name page.
        for (int ii = 0; ii < 3; ++ii)
        {
            SetWeightClassFromIndex(ii, m_CurrentWeightClassSet[ii]);
        }

        // Calling this with the USA value keeps the default state and refreshes both location
        // labels.
        SelectLocation(m_CurrentLocation); 
        
        // Applied last, after the calls above, so the name page and its Next button are what end
        // up set.
        SetVisibleStage(EScreenStage.GYM_NAME);

        if (m_GymNameField != null)
        {
            m_GymNameField.text = string.Empty;
        }
    }
}
