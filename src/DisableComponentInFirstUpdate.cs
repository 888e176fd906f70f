using UnityEngine;

/// <summary>
/// Lets a component (e.g. a layout group) run for one frame, then disables it.
/// </summary>
public class DisableComponentInFirstUpdate : MonoBehaviour
{
    public Behaviour m_Component;

    private bool m_Armed = true;

    public void Restart()
    {
        if (m_Component != null)
        {
            m_Component.enabled = true;
        }
        m_Armed = true;
    }

    void Update()
    {
        if (m_Armed)
        {
            m_Armed = false;
            if (m_Component != null)
            {
                m_Component.enabled = false;
            }
        }
    }
}
