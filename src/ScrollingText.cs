/*
 * Scrolls a TextMeshPro label leftward in an endless loop by moving its RectTransform's anchored
 * x. Awake records the start position, OnEnable puts the label back there and reads its preferred
 * width, and whichever of Update, LateUpdate or FixedUpdate matches m_UpdateType calls DoScroll.
 */
using System;
using TMPro;
using UnityEngine;

public class ScrollingText : MonoBehaviour
{   
    public UpdateType m_UpdateType;
    public TextMeshProUGUI m_Scroller;
    /// <summary>
    /// Multiplied by m_ScrollSpeed and Time.deltaTime, so speed 2 with 20 over 0.5 s adds 20 to the
    /// offset.
    /// </summary>
    public float m_ScrollAmountPerSpeedUnit = 20.0f;
    public float m_ScrollSpeed;
    public bool m_PixelLock = true;

    private RectTransform m_TextRect;
    private float m_ScrollerWidth;
    /// <summary>
    /// Grows without bound; the offset is wrapped only when it is written to the rect.
    /// </summary>
    private float m_ScrollPosition;
    private System.Collections.IEnumerator m_Coroutine;

    private Vector2 m_StartPos = Vector2.zero;

    [Serializable]
    public enum UpdateType
    {
        LateUpdate,
        FixedUpdate,
        Update
    }

    void Awake()
    {
        if (m_Scroller != null)
        {
            m_TextRect = m_Scroller.GetComponent<RectTransform>();
            m_StartPos = m_TextRect.anchoredPosition;
        }
    }

    void OnEnable()
    {
        ResetScroll();
    }

    void ResetScroll()
    {
        if (m_Scroller != null && m_TextRect != null)
        {
            m_TextRect.anchoredPosition = m_StartPos;
            m_ScrollerWidth = m_Scroller.preferredWidth;
        }
    }

    void FixedUpdate()
    {
        if (m_UpdateType == UpdateType.FixedUpdate)
            DoScroll();
    }

    void LateUpdate()
    {
        if (m_UpdateType == UpdateType.LateUpdate)
            DoScroll();
    }

    void Update()
    {
        if (m_UpdateType == UpdateType.Update)
            DoScroll();
    }

    void DoScroll()
    {
        if (m_Scroller != null && m_TextRect != null)
        {
            float currWidth = m_Scroller.preferredWidth;
            // Refreshes the width so the wrap length follows edits to the text.
            if (m_ScrollerWidth != currWidth || m_Scroller.hasChanged)
            {
                m_ScrollerWidth = currWidth;
            }

            if (m_PixelLock)
            {
                m_ScrollPosition += (m_ScrollSpeed * m_ScrollAmountPerSpeedUnit * Time.deltaTime);
                // Rounding keeps the text on whole units: offset 130.4 with width 100 rounds to
                // 130, giving x = -30.
                float posRounded = Mathf.Round(m_ScrollPosition);
                m_TextRect.anchoredPosition = new Vector3(-(posRounded % m_ScrollerWidth), m_StartPos.y); 
             }
            else
            {
                m_ScrollPosition += (m_ScrollSpeed * m_ScrollAmountPerSpeedUnit * Time.deltaTime);
                m_TextRect.anchoredPosition = new Vector3(-(m_ScrollPosition % m_ScrollerWidth), m_StartPos.y);
            }

        }
        
    }
}
