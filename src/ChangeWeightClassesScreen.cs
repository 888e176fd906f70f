/*
 * Lets the player swap one weight class in their set for one outside it, and lists the fighters in
 * the class being replaced. SetState switches between a main view and two selection lists, all
 * drawn into the shared scroll list. Picking an entry writes m_ClassChanging or m_NewClass and
 * returns to the main view. Show records the return screen and picks default classes only when
 * arriving from outside a fixed group of fighter-related screens. ApplyChange asks for
 * confirmation, and only the Yes answer calls ReplaceWeightClassWith and exits.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using TMPro;

public class ChangeWeightClassesScreen : ScreenBaseComponent
{
	public override bool ShowDefaultScreenHeader
	{
		get
		{
			return false;
		}
	}

	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}

	public override bool ShowScreenshotButton
	{
		get
		{
			return false;
		}
	}

	enum EState
	{
		MAIN,
		SELECTING_CLASS_TO_CHANGE,
		SELECTING_NEW_CLASS,
	}

	/// <summary>
	/// This is the screen Exit returns to. Show overwrites it only on a first show, not when coming
	/// back from a fighter-related screen.
	/// </summary>
	EScreen m_ScreenFrom = EScreen.FEMALE_FIGHTERS_UPDATE;

	public TextMeshProUGUI m_WeightClassChanging;
	public TextMeshProUGUI m_WeightClassChangingTo;

	public GameObject m_PrefabForFightersLosing;
	public GameObject m_WeightClassPrefab;

	public GameObject m_MainHolder;

	/// <summary>
	/// Recounted in each ShowMain. It chooses the confirmation wording and fills the "num"
	/// parameter.
	/// </summary>
	int m_NumFightersLosing = 0;

	WeightClassEnums m_ClassChanging = WeightClassEnums.AtomweightWomens;
	WeightClassEnums m_NewClass = WeightClassEnums.Bantamweight;

	public override void Show(EScreen screenReplacing)
	{
		base.Show(screenReplacing);

		bool firstShow = false;

		// Coming back from these screens, such as after opening a fighter from the list, keeps the
		// earlier return screen and the current selections.
		if(screenReplacing != EScreen.FIGHTER_DETAILS && screenReplacing != EScreen.SKILLS_LIST && screenReplacing != EScreen.CHANGE_NICKNAME && screenReplacing != EScreen.FIGHTER_CONTRACTS
			&& screenReplacing != EScreen.FIGHTER_HISTORY && screenReplacing != EScreen.SPONSORS)
		{
			m_ScreenFrom = screenReplacing;
			firstShow = true;
		}

		if(firstShow)
		{
			// By default, the first class in the player's set is the one replaced, and the first
			// enum value not in the set is the new class. If every value is in the set, m_NewClass
			// keeps its previous value.
			m_ClassChanging = PlayerData.WeightClasses[0];

			var values = Enum.GetValues(typeof(WeightClassEnums));
			for (int i = 0; i < values.Length; ++i)
			{
				if (!PlayerData.WeightClasses.IsClassInSet((WeightClassEnums)values.GetValue(i)))
				{
					m_NewClass = (WeightClassEnums)values.GetValue(i);
					break;
				}
			}
		}

		SetState(EState.MAIN);
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide(screenReplacingThis);
		// The shared scroll list is filled by every state, so it is hidden whenever this screen is
		// hidden.
		SharedScrollListManager.Hide(true);
	}

	public override void SetupFooterButtons()
	{
		FooterButtonsControl.SetDoubleButtons("Back", "FighterDetailsApplyNickname", new UnityEngine.Events.UnityAction(Exit), new UnityEngine.Events.UnityAction(ApplyChange)
		   , ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
	}

	public void ShowWeightClassChangingOptions()
	{
		SetState(EState.SELECTING_CLASS_TO_CHANGE);
	}

	public void ShowNewWeightClassOptions()
	{
		SetState(EState.SELECTING_NEW_CLASS);
	}

	void Exit()
	{
		ScreenFlowManager.Instance.ShowScreen(m_ScreenFrom);
	}

	void ActuallyApplyChange()
	{
		PlayerData.ReplaceWeightClassWith(m_ClassChanging, m_NewClass);
		Exit();
	}

	void ApplyChange()
	{
		// With zero fighters affected the plain query is used; otherwise the query that mentions
		// the count.
		string key = m_NumFightersLosing == 0 ? "WCChangeConfirmQuery" : "WCChangeConfirmLosingQuery";

		List<Pair<string, string>> nameMapping = new List<Pair<string, string>>();
		nameMapping.Add(new Pair<string, string>("original", WeightClassNames.GetLongName(m_ClassChanging)));
		nameMapping.Add(new Pair<string, string>("new", WeightClassNames.GetLongName(m_NewClass)));
		nameMapping.Add(new Pair<string, string>("num", m_NumFightersLosing.ToString()));

		key = LocUtils.GetTermTranslationWithParameters(key, nameMapping);

		// The "No" button has no callback, so only "Yes" reaches ActuallyApplyChange.
		ModalWindow.ShowQuery(key, "No", null, "Yes", new UnityEngine.Events.UnityAction(ActuallyApplyChange));
	}

	void SetState(EState newState)
	{
		// m_MainHolder is visible only in MAIN. Both selection states replace the back/apply pair
		// with a single Back button that returns to MAIN.
		bool isMain = newState == EState.MAIN;
		Utils.SetObjectActive(m_MainHolder, isMain);

		if (isMain)
		{
			SetupFooterButtons();
		}
		else
		{
			FooterButtonsControl.SetLHSButtonFull("Back", () => { SetState(EState.MAIN); }, ColourPaletteType.NEGATIVE_BUTTON);
		}

		switch (newState)
		{
		case EState.MAIN:
			ShowMain();
			break;
		case EState.SELECTING_CLASS_TO_CHANGE:
			ShowCurrentClasses();
			break;
		case EState.SELECTING_NEW_CLASS:
			ShowPossibleClasses();
			break;
		}
	}

	void ShowMain()
	{
		SharedScrollListManager.Clear();
		SharedScrollListManager.Show(string.Empty, false, EScrollRectConfig.CoachSkillsList, true);

		m_NumFightersLosing = 0;

		for (int i = 0; i < PlayerData.Fighters.Count; ++i)
		{
			PlayerFighterInfo fighter = PlayerData.Fighters[i];
			// Null fighter entries are skipped. Each fighter whose class equals the class being
			// replaced is listed and counted.
			if(fighter != null && fighter.Fighter.WeightClass == m_ClassChanging)
			{
				AddFighter(fighter);
				++m_NumFightersLosing;
			}
		}

		if(m_NumFightersLosing == 0)
		{
			SharedScrollListManager.AddTextLineToList("WCChangeNotLosingFighters");
		}

		LocUtils.SetTranslatedStringOnUI(m_WeightClassChanging, WeightClassNames.GetLongName(m_ClassChanging), false, false);
		LocUtils.SetTranslatedStringOnUI(m_WeightClassChangingTo, WeightClassNames.GetLongName(m_NewClass), false, false);
	}

	void AddFighter(PlayerFighterInfo pf)
	{
		if (pf != null && m_PrefabForFightersLosing != null)
		{
			var entry = SharedScrollListManager.AddNewEntryToList(ref m_PrefabForFightersLosing, "fighterLosing", true);
			if(entry != null)
			{
				FighterLosingEntry fle = entry.GetComponent<FighterLosingEntry>();
				if(fle)
				{
					fle.SetUpFighterInfo(pf);
				}
			}
		}
	}

	void ShowCurrentClasses()
	{
		SharedScrollListManager.Clear();
		SharedScrollListManager.Show("WCChangeCurrentClassesTitle", false, EScrollRectConfig.WithNoHeader, true);

		for(int i = 0; i < PlayerData.WeightClasses.Count; ++i)
		{
			var wc = PlayerData.WeightClasses[i];

			// wc is declared inside the loop, so each click handler captures its own class rather
			// than the last one in the loop.
			AddWeightClassEntry(wc, () => { m_ClassChanging = wc; SetState(EState.MAIN); });
		}
	}

	void ShowPossibleClasses()
	{
		SharedScrollListManager.Clear();
		SharedScrollListManager.Show("WCChangeOtherClassesTitle", false, EScrollRectConfig.WithNoHeader, true);

		// Candidates follow PlayerStartScreen's display order and skip classes already in the
		// player's set.
		for(int i = 0; i < PlayerStartScreen.m_WeightClassDisplayOrder.Length; ++i)
		{
			if(!PlayerData.WeightClasses.IsClassInSet(PlayerStartScreen.m_WeightClassDisplayOrder[i]))
			{
				var wc = PlayerStartScreen.m_WeightClassDisplayOrder[i];

				AddWeightClassEntry(wc, () => { m_NewClass = wc; SetState(EState.MAIN); });
			}
		}
	}

	void AddWeightClassEntry(WeightClassEnums wc, UnityEngine.Events.UnityAction callbackOnClick)
	{
		if (m_WeightClassPrefab != null)
		{
			var entry = SharedScrollListManager.AddNewEntryToList(ref m_WeightClassPrefab, WeightClassNames.GetName(wc), true);
			if (entry != null)
			{
				WeightClassSetDescriptor wcs = entry.GetComponent<WeightClassSetDescriptor>();
				if (wcs)
				{
					// With a null screen, SetData attaches no listener. SetButtonAction then
					// installs the click handler for this list.
					wcs.SetData(0, wc, null);
					wcs.SetButtonAction(callbackOnClick);
				}
			}
		}
	}
}
