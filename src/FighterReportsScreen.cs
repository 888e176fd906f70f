/*
 * Lists the player's fighter reports as a scrolling list, putting a padding spacer before each
 * entry. The spacer's starting size shrinks with every entry, down to a floor. Show resets that
 * size and builds one entry per report. Hide destroys all children of the content holder, so the
 * next Show starts from an empty list.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FighterReportsScreen: ScreenBaseComponent
{
	public GameObject			m_ContentHolder;
	public GameObject			m_FighterReportsPrefab;
	public GameObject			m_PaddingPrefab;
	public float				m_StartingPaddingSize = 500.0f;
	/// <summary>Per entry to reduce by.</summary>
	public float				m_PaddingSizeReductionPerEntry;
	public float				m_MinPaddingSize;

	/// <summary>
	/// Size handed to the next padding spacer. Show resets it and AddPadding lowers it.
	/// </summary>
	private float				m_CurrentPaddingSize;

	public override bool SubMenu
	{
		get
		{
			return true;
		}
	}


	public override bool ShowDefaultScreenHeader
	{
		get
		{
			return false;
		}
	}

	public override void Show ( EScreen screenReplacing )
	{
		base.Show ( screenReplacing );

		// Resetting here gives every showing the same sequence of spacer sizes instead of
		// continuing from where the last showing stopped.
		m_CurrentPaddingSize = m_StartingPaddingSize;

		var reports = PlayerData.FighterReports;
		for (int i = 0; i < reports.Count; i++)
		{
			AddReport ( reports[i] );
		}
	}

	/// <summary>
	/// A report whose fighter PlayerData cannot find is skipped, adding neither padding nor an
	/// entry.
	/// </summary>
	private void AddReport ( FighterReport rep )
	{
		if ( rep != null && m_ContentHolder != null && m_FighterReportsPrefab != null )
		{
			PlayerFighterInfo fighter = PlayerData.GetFighter ( rep.FighterID );
			if ( fighter != null )
			{
				AddPadding ();

				GameObject newEntry = Utils.CreateNewPrefabObjectAsChildOfThisObject ( ref m_ContentHolder, ref m_FighterReportsPrefab, "Report", false );
				if ( newEntry != null )
				{
					FighterReportEntry fighterReport = newEntry.GetComponent<FighterReportEntry> ();
					if ( fighterReport != null )
					{
						fighterReport.Setup ( fighter, rep );
					}
				}
			}
		}
	}

	private void AddPadding ()
	{
		if ( m_ContentHolder != null && m_PaddingPrefab != null )
		{
			// The holder is passed by ref through a local, so any reassignment by the call lands
			// on the local rather than on m_ContentHolder.
			GameObject fighterReportHolder = m_ContentHolder;
			GameObject newPadding = Utils.CreateNewPrefabObjectAsChildOfThisObject ( ref fighterReportHolder, ref m_PaddingPrefab, "padding", false );
			if ( newPadding != null )
			{
				ListEntryPaddingAnim paddingAnim = newPadding.GetComponent<ListEntryPaddingAnim> ();
				if ( paddingAnim != null )
				{
					paddingAnim.m_ShrinkType = EShrinkType.Horizontal;
					paddingAnim.StartShrink ( m_CurrentPaddingSize );
					// With a reduction of 100 and a floor of 200, successive spacers start at 500,
					// 400, 300, 200, 200.
					m_CurrentPaddingSize = m_CurrentPaddingSize - m_PaddingSizeReductionPerEntry;
					if ( m_CurrentPaddingSize <= m_MinPaddingSize )
					{
						m_CurrentPaddingSize = m_MinPaddingSize;
					}
				}
			}
		}
	}

	public override void Hide ( EScreen screenReplacingThis )
	{
		if ( m_ContentHolder != null )
		{
			// Without clearing here, the next Show would append a second copy of every entry.
			Utils.DestroyChildren ( m_ContentHolder );
		}
		base.Hide ( screenReplacingThis );
	}



	public override void SetupFooterButtons ()
	{
		FooterButtonsControl.SetRHSButtonFull ("Back", Exit, ColourPaletteType.POSITIVE_BUTTON);
	}

	private void Exit ()
	{	
		Singleton<ScreenFlowManager>.Instance.ShowScreen ( EScreen.MONTH_END_MAIN_SCREEN );
	}
}
