/*
 * Displays paged update notes in a modal. Show enables the canvas and rewinds the text to page 1.
 * NextPage and PrevPage step TextMeshPro's pageToDisplay, keeping it between 1 and the text's page
 * count, and RefreshPage toggles the arrow buttons and writes a localised page label. Hide closes
 * the modal, marks the notes as seen in PlayerData and saves.
 */
using TMPro;
using UnityEngine;

public class UpdateNotesModal : Singleton<UpdateNotesModal>
{
    public Canvas m_Canvas;
    public GameObject m_ButtonHolders;
    public GameObject m_PreviousPageButton;
    public GameObject m_NextPageButton;
    public TextMeshProUGUI m_PagesIndicator;
    public TextMeshProUGUI m_UpdateText;

    protected UpdateNotesModal()
    {
    }

    /// <summary>
    /// Reports false when no canvas is assigned.
    /// </summary>
    public bool Visible { get { if (m_Canvas != null) { return m_Canvas.enabled; } return false; } }

    public static void Show()
    {
        Singleton<UpdateNotesModal>.Instance.ShowInternal();
    }

    void ShowInternal()
    {
        if (m_Canvas != null)
        {
            m_Canvas.enabled = true;
            if (!!m_UpdateText)
            {
                m_UpdateText.pageToDisplay = 1;
            }
            RefreshPage();
        }
    }

    void RefreshPage()
    {
        if (m_UpdateText != null)
        {
            int curPage = m_UpdateText.pageToDisplay;
            int totalPages = m_UpdateText.textInfo.pageCount;

            // Example: page 1 of 3 hides previous and shows next, and a single page hides both
            // buttons.
            Utils.SetObjectActive(m_PreviousPageButton, curPage > 1 && totalPages > 1);
            Utils.SetObjectActive(m_NextPageButton, curPage < totalPages && totalPages > 1);

            // The current page and the total are passed positionally, in that order.
            string pageNumberFormatted = I2.Loc.LocUtils.GetTermTranslationWithParameters(
                "UpdateNotesPageNumberFormat",
                new System.Collections.Generic.List<string> { curPage.ToString(), totalPages.ToString() });

            I2.Loc.LocUtils.SetTranslatedStringOnUI(m_PagesIndicator, pageNumberFormatted);
        }
        
    }

    public void NextPage()
    {
        if (m_UpdateText != null)
        {
            int curPage = m_UpdateText.pageToDisplay;
            int totalPages = m_UpdateText.textInfo.pageCount;
            if (curPage < totalPages)
            {
                m_UpdateText.pageToDisplay = curPage + 1;
            }
        }

        RefreshPage();
    }

    public void PrevPage()
    {
        if (m_UpdateText != null)
        {
            int curPage = m_UpdateText.pageToDisplay;
            if (curPage > 1)
            {
                m_UpdateText.pageToDisplay = curPage - 1;
            }
        }

        RefreshPage();
    }

    public void Hide()
    {
        if (m_Canvas != null)
        {
            m_Canvas.enabled = false;
        }

        //store current update version
        PlayerData.SetLastUpdateNotesSeenToCurrent();
        PlayerData.Save();
    }

    /// <summary>
    /// Asks the weight class question only after the tutorial is finished, when it has not been
    /// seen and no other modal is showing. The seen flag is set as soon as the query is shown,
    /// whatever the answer, and Yes opens the weight class change screen.
    /// </summary>
    void DoChangeWeightClassesCheck()
    {
        if(TutorialManager.Stage == TutorialStage.FINISHED && !PlayerData.SeenWeightClassesChangeQuery && !ModalWindow.Showing)
        {
            ModalWindow.ShowQuery(
                        "UpdateChangeWeightClassQuery",
                        "No",
                        null,
                        "Yes",
                        () => {
                            Singleton<ScreenFlowManager>.Instance.ShowScreen(EScreen.CHANGE_WEIGHTCLASSES);
                        });

            PlayerData.SeenWeightClassesChangeQuery = true;
        }
    }
}
