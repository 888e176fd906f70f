/*
 * Shows the player's team record as wins, losses, draws and no contests, and lists each title won
 * as a scroll-list entry, with a placeholder line when there are none. The footer offers Back to
 * the main screen or a jump to the gym screen.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;
using System.Collections.Generic;

public class TeamHistoryScreen : ScreenBaseComponent
{
	private const string LIST_TITLE = "TeamHistoryListTitle";
	private const string NO_TITLES = "TeamHistoryListNoTitles";

	public GameObject m_TitleWonPrefab;
	public TextMeshProUGUI m_TeamRecord;

	public override bool SubMenu
	{
		get { return true; }
	}

	public override void Show(EScreen screenReplacing)
	{
		base.Show (screenReplacing);
		
		SharedScrollListManager.Show(LIST_TITLE, true, EScrollRectConfig.TeamHistoryList, true);
		
		FightTeamRecord record = PlayerData.TeamRecord;
		if ( record != null )
		{
			// The four counts fill the record format term in that order. A null TeamRecord leaves
			// both the label and the list empty.
			string recordString = LocUtils.GetTermTranslationWithParameters("FighterRecordFormat", new List<string>(){ record.Record.Wins.ToString(), record.Record.Losses.ToString(), record.Record.Draws.ToString(), record.Record.NoContests.ToString() }, false);
			LocUtils.SetTranslatedStringOnUI(m_TeamRecord, recordString, true, false);

			List<FightTeamTitleRecord> titles = record.TitleRecord;
			if ( titles.Count == 0 )
			{
				SharedScrollListManager.AddTextLineToList(NO_TITLES);
			}
			else
			{
				// Walks from the last stored title to the first, so titles appear in reverse of
				// their stored order.
				for ( int i=titles.Count ; i>0 ; )
				{
					--i;
					AddTitle(titles[i]);
				}
			}
		}
	}

	private void AddTitle(FightTeamTitleRecord title)
	{
		if ( title != null )
		{
			// Null titles, and entries without a TitleWinEntry component, are skipped without
			// error.
			GameObject newListEntry = SharedScrollListManager.AddNewEntryToList(ref m_TitleWonPrefab, "title", true);
			if ( newListEntry != null )
			{
				TitleWinEntry newEntry = newListEntry.GetComponent<TitleWinEntry>();
				if ( newEntry != null )
				{
					newEntry.SetupData(title);
				}
			}
		}
	}

	public override void Hide(EScreen screenReplacingThis)
	{
		base.Hide (screenReplacingThis);
		
		SharedScrollListManager.Hide(true);
	}

	private void Exit()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.MAIN);
	}

	private void ShowGymScreen()
	{
		ScreenFlowManager.Instance.ShowScreen(EScreen.GYM);
	}

    public override void SetupFooterButtons()
    {
        FooterButtonsControl.SetDoubleButtons("Back", "GymSetupTitle", Exit, ShowGymScreen, ColourPaletteType.NEGATIVE_BUTTON, ColourPaletteType.POSITIVE_BUTTON);
    }
}
