/*
 * Decides when a rating prompt canvas may appear. The earliest allowed in-game date is kept in
 * PlayerPrefs as a single month count, year * 12 + month. Start splits that count into month and
 * year fields, and each rate button writes a new count and then reruns Start. ShowRatingBoxCheck
 * shows the canvas only after SetCanShowNextMainScreen has armed it, and every check disarms it
 * again.
 */
using UnityEngine;


public class RatingModal : Singleton<RatingModal> 
{
    const string KEY = "MonthCanShowRatings";

    protected RatingModal() {} // guarantee this will be always a singleton only - can't use the constructor!

    public Canvas m_Canvas;

    public int m_MonthsBetwenShowing = 6;
    public string    m_iOSAppAddress = string.Empty;
    public string    m_GoogleAppAddress = string.Empty;

    int         m_NextMonthCanShow = 7;
    int         m_NextYearCanShow = 2015;

    bool        m_CanShowNextMainScreen = false;

    public static void ShowRatingBoxCheck()
    {
        if( null != Singleton<RatingModal>.Instance)
        {
            Singleton<RatingModal>.Instance.ShowCheckInternal();
        }
    }

    public string AppAddress
    {
        get { return m_GoogleAppAddress; }
    }

    public static void SetCanShowNextMainScreen()
    {
        if( null != Singleton<RatingModal>.Instance)
        {
            Singleton<RatingModal>.Instance.m_CanShowNextMainScreen = true;
        }
    }
    
    void ShowCheckInternal()
    {
		if( m_CanShowNextMainScreen && AppAddress != string.Empty) 
        {
        	// The prompt shows once the player's year is past the stored year, or within the
        	// stored year from the stored month onward.
        	if( PlayerData.Year > m_NextYearCanShow || ( PlayerData.Month >= m_NextMonthCanShow && PlayerData.Year == m_NextYearCanShow))
        	{
        		SetCanvasEnabled( true);
        	}
		}	
        m_CanShowNextMainScreen = false;
    }

    void Start()
    {
        // With nothing stored, the default is 7 + 2015 * 12 = 24187, which splits back into month
        // 7 of year 2015.
        int storedMonth = PlayerPrefs.GetInt( KEY, m_NextMonthCanShow + (m_NextYearCanShow * 12));

        int convertedYears = 0;

        if( storedMonth > 12)
        {
            convertedYears = storedMonth / 12;

            storedMonth -= convertedYears * 12;
        }
        

        m_NextMonthCanShow = storedMonth;
        m_NextYearCanShow = convertedYears;
    }

    public void RateNow()
    {
        SetMonthsUntilNextShow( 12000);

        SetCanvasEnabled( false);
 		Application.OpenURL( AppAddress);   
    }

    public void RateLater()
    {
        SetMonthsUntilNextShow( m_MonthsBetwenShowing);
        SetCanvasEnabled( false);
    }

    public void RateNever()
    {
        SetMonthsUntilNextShow( 1200);
        SetCanvasEnabled( false);
    }


    void SetMonthsUntilNextShow( int numMonths)
    {

        // For example, month 3 of year 2016 with RateLater's six months stores 6 + 3 + 24192 =
        // 24201, which Start reads back as month 9 of year 2016.
        PlayerPrefs.SetInt( KEY, numMonths + PlayerData.Month + (PlayerData.Year * 12));

        PlayerPrefs.Save();

        Start();
    }

    void SetCanvasEnabled( bool en)
    {
        if( null != m_Canvas)
        {
            m_Canvas.enabled = en;
        }
    }


    public static int GetNextMonth()
    {
        return PlayerPrefs.GetInt( KEY, 0);
    }

    public static void SetNextMonth( int month)
    {
        // A zero is not stored; it is the value GetNextMonth returns when nothing has been saved.
        if( month != 0)
        {
            PlayerPrefs.SetInt( KEY, month);
        }
    }


}
