/*
 * Shows one message or two-button query at a time on a singleton canvas, queuing further requests
 * in arrival order. Message text is translated when the request is made, button labels when it is
 * displayed. Display pauses the current screen and Close unpauses it, runs the chosen button's
 * callback and only then shows the next queued request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using I2.Loc;
using System.Collections.Generic;

public class ModalWindow : Singleton<ModalWindow>
{
    /// <summary>
    /// One pending window: translated message, button term keys, callbacks, and whether the left
    /// button is used.
    /// </summary>
    private class ModalRequest
    {
        public string m_Message;
        public string m_LHSButtonTag;
        public UnityAction m_LHSCallback;
        public string m_RHSButtonTag;
        public UnityAction m_RHSCallback;
        public bool m_IsQuery;
    }

    public Canvas           m_Root;
    public TextMeshProUGUI  m_Message;
    public Button           m_LHSButton;
    public TextMeshProUGUI  m_LHSButtonText;
    public Button           m_RHSButton;
    public TextMeshProUGUI  m_RHSButtonText;

    private bool            m_Showing = false;
    private Queue<ModalRequest> m_Queued = new Queue<ModalRequest>();

    protected ModalWindow() { }

    /// <summary>
    /// False when no instance exists as well as when nothing is displayed.
    /// </summary>
    public static bool Showing
    {
        get
        {
            ModalWindow instance = Singleton<ModalWindow>.Instance;
            return instance != null && instance.m_Showing;
        }
    }

    void Awake()
    {
        // Hides the canvas at start unless a request was already displayed.
        if (!m_Showing)
        {
            SetVisible(false);
        }
    }

    /// <summary>
    /// Messages use only the right-hand button; the left one is hidden.
    /// </summary>
    public static void ShowMessage(string messageTag, string buttonTag = "Confirm", UnityAction callback = null, bool isScreenHelp = false)
    {
        ModalRequest request = new ModalRequest();
        request.m_Message = messageTag.GetTranslationWithDefault();
        request.m_RHSButtonTag = buttonTag;
        request.m_RHSCallback = callback;
        request.m_IsQuery = false;
        Request(request);
    }

    public static void ShowMessageOneString(string messageTag, string buttonTag, UnityAction callback)
    {
        ShowMessage(messageTag, buttonTag, callback, false);
    }

    public static void ShowQuery(string messageTag, string lhsButtonTag, UnityAction lhsCallback, string rhsButtonTag, UnityAction rhsCallback)
    {
        ModalRequest request = new ModalRequest();
        request.m_Message = messageTag.GetTranslationWithDefault();
        request.m_LHSButtonTag = lhsButtonTag;
        request.m_LHSCallback = lhsCallback;
        request.m_RHSButtonTag = rhsButtonTag;
        request.m_RHSCallback = rhsCallback;
        request.m_IsQuery = true;
        Request(request);
    }

    private static void Request(ModalRequest request)
    {
        ModalWindow instance = Singleton<ModalWindow>.Instance;
        // Without an instance the request is dropped and no callback ever runs.
        if (instance == null)
        {
            return;
        }

        // A request made while another is showing waits in the queue rather than replacing it.
        if (instance.m_Showing)
        {
            instance.m_Queued.Enqueue(request);
        }
        else
        {
            instance.Display(request);
        }
    }

    private void Display(ModalRequest request)
    {
        m_Showing = true;

        LocUtils.SetTranslatedStringOnUI(m_Message, request.m_Message, true);

        // The left button is active only for queries; the right one always is.
        SetupButton(m_LHSButton, m_LHSButtonText, request.m_IsQuery, request.m_LHSButtonTag, request.m_LHSCallback);
        SetupButton(m_RHSButton, m_RHSButtonText, true, request.m_RHSButtonTag, request.m_RHSCallback);

        SetVisible(true);

        ScreenFlowManager sfm = Singleton<ScreenFlowManager>.Instance;
        if (sfm != null)
        {
            ScreenBaseComponent current = sfm.FindScreenBaseForScreen(sfm.m_CurrentScreen);
            if (current != null)
            {
                current.PauseForModalScreen();
            }
        }
    }

    private void SetupButton(Button button, TextMeshProUGUI label, bool active, string buttonTag, UnityAction callback)
    {
        if (button == null)
        {
            return;
        }

        button.gameObject.SetActive(active);
        // Old listeners are removed first so a reused button calls only this request's callback.
        button.onClick.RemoveAllListeners();
        if (active)
        {
            LocUtils.SetTranslatedStringOnUI(label, buttonTag);
            button.onClick.AddListener(delegate () { Close(callback); });
        }
    }

    private void Close(UnityAction callback)
    {
        // State is cleared before the callback, so a modal opened from it displays at once and the
        // queued ones wait until it closes.
        m_Showing = false;
        SetVisible(false);
        if (m_LHSButton != null)
        {
            m_LHSButton.onClick.RemoveAllListeners();
        }
        if (m_RHSButton != null)
        {
            m_RHSButton.onClick.RemoveAllListeners();
        }

        ScreenFlowManager sfm = Singleton<ScreenFlowManager>.Instance;
        if (sfm != null)
        {
            ScreenBaseComponent current = sfm.FindScreenBaseForScreen(sfm.m_CurrentScreen);
            if (current != null)
            {
                current.UnPauseForModalScreen();
            }
        }

        if (callback != null)
        {
            callback();
        }

        // The m_Showing check skips the queue when the callback already displayed a new modal.
        if (!m_Showing && m_Queued.Count > 0)
        {
            Display(m_Queued.Dequeue());
        }
    }

    private void SetVisible(bool visible)
    {
        if (m_Root != null)
        {
            // Only the Canvas component is toggled; the GameObject's active state is not changed.
            m_Root.enabled = visible;
        }
    }
}
