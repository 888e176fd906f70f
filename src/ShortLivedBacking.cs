/*
 * Shows a canvas briefly: Show enables the canvas and this component and starts a countdown from
 * m_DisplayTime, and Update disables both once it runs out.
 */
using UnityEngine;

public class ShortLivedBacking : MonoBehaviour 
{
    public Canvas m_Canvas;
    public float m_DisplayTime = 0.2f;
    private float m_TimeLeft;

    public void Show()
    {
        m_TimeLeft = m_DisplayTime;
        SetEnabled(true);
    }

    void SetEnabled(bool en)
    {
        if (m_Canvas != null)
        {
            m_Canvas.enabled = en;
        }

        // Disabling the component also stops Update until the next Show.
        this.enabled = en;

        Utils.Log("Set enabled = " + en, ELogType.ELT_STANDARD);
    }

    void Update()
    {
        if(m_TimeLeft > 0)
        {
            m_TimeLeft -= Time.deltaTime;

            if(m_TimeLeft <= 0)
            {
                SetEnabled(false);
            }
        }
    }
}
