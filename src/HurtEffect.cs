using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small component that flashes an image red when it has a public function called.
/// </summary>
public class HurtEffect : MonoBehaviour 
{
    public Image m_TargetImage;

    public Color m_HurtColour = Color.red;

    public float m_LerpTime = 0.5f;

    Color m_OrigColour = Color.black;

    float m_Time = 0.15f;
    float m_TimeMultiplier = 1.0f;

	// Use this for initialization
	void Start () 
    {
        if( null != m_TargetImage)
        {
            m_OrigColour = m_TargetImage.color;
            m_Time = m_LerpTime;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        if( null != m_TargetImage && m_TargetImage.color != m_OrigColour)
        {
            m_Time += Time.deltaTime;

            Color a = Color.Lerp( m_HurtColour, m_OrigColour, m_Time / ( m_LerpTime / m_TimeMultiplier));

            m_TargetImage.color = a;
        }
    }

    public void StartHurt( float timeMult)
    {
        m_TimeMultiplier = timeMult;
        m_Time = 0f;
        if( null != m_TargetImage)
        {
            m_TargetImage.color = m_HurtColour;
        }
    }
}
