/*
 * Animates a UI list entry collapsing. StartShrink sets the LayoutElement's minimum height or
 * width to a start size and starts a DOTween tween that drives a private value to zero. Update
 * then copies that value into the layout each frame until it reaches zero. m_ShrinkType picks the
 * axis, and OnDisable kills any running tween and completes it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent (typeof (LayoutElement))]
public class ListEntryPaddingAnim : MonoBehaviour
{
    /// <summary>
    /// The size being tweened. The tween writes it and Update reads it.
    /// </summary>
    private float m_CurrentDim;
    private bool m_Shrink;
    private DG.Tweening.Tweener m_Tweener;

    public float m_Duration = 1.0f;
    public LayoutElement m_Layout;
    public Ease m_Ease;

    public EShrinkType m_ShrinkType;

    private void Awake()
    {
        if(m_Layout == null)
        {
            m_Layout = this.gameObject.GetComponent<LayoutElement>();
        }
    }

    private void OnDisable()
    {
        if(m_Tweener != null)
        {
            // Passing true completes the tween, so the value jumps to zero. On re-enable, the next
            // Update writes that zero and stops.
            m_Tweener.Kill(true);
        }
    }

    public void StartShrink(float startDim)
    {
        if(m_Layout != null)
        {
            if(m_ShrinkType == EShrinkType.Vertical)
            {
                m_Layout.minHeight = startDim;
            }
            else if(m_ShrinkType == EShrinkType.Horizontal)
            {
                m_Layout.minWidth = startDim;
            }
            m_CurrentDim = startDim;
            m_Shrink = true;

            // With startDim 80 and a linear ease, the value is about 40 halfway through
            // m_Duration.
            m_Tweener = DOTween.To(() => m_CurrentDim, x => m_CurrentDim = x, 0.0f, m_Duration);
            if(m_Tweener != null)
            {
                m_Tweener.SetEase(m_Ease);
            }
        }
    }

    private void Update()
    {
        if(m_Shrink)
        {
            if(m_CurrentDim <= 0.0f)
            {
                m_Shrink = false;
                m_CurrentDim = Mathf.Max(m_CurrentDim, 0.0f);
            }

            if(m_Layout != null)
            {
                if(m_ShrinkType == EShrinkType.Vertical)
                {
                    m_Layout.minHeight = m_CurrentDim;
                }
                else if(m_ShrinkType == EShrinkType.Horizontal)
                {
                    m_Layout.minWidth = m_CurrentDim;
                }
            }
        }
    }
}
