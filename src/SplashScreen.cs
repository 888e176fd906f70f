/*
 * Plays the splash animation, waits m_TimeTillStartLoad seconds (0.5 by default), then loads
 * m_LevelToLoad additively in the background. When loading finishes and the animator has left the
 * splash state, it hides the native loading indicator and destroys its own object.
 */
using UnityEngine;
using AUP;

public class SplashScreen : MonoBehaviour
{

	public string m_LevelToLoad = "MainScreen";
	public string m_SplashAnim = "Splash";

	public float m_TimeTillStartLoad = 0.5f;
	AsyncOperation m_Asynch;
	public Animator m_Animator;

	bool m_OnTimer = false;
	float m_CountDownToAsynch = 0f;

	// Use this for initialization
	void Start()
	{
		UtilsPlugin.GetInstance().SetDebug(0);
		UtilsPlugin.GetInstance().ShowNativeLoading("Loading, please wait...", false);
		
		if (m_Animator && m_SplashAnim.Length > 0)
		{
			m_Animator.Play(m_SplashAnim);			
		}
		else
		{
			m_OnTimer = true;
		}		
		
		m_CountDownToAsynch = m_TimeTillStartLoad;
	}
	
	void StartAsynchLoad()
	{
		m_Asynch = Application.LoadLevelAdditiveAsync(m_LevelToLoad);
	}
	
	void Update()
	{
		if (m_Asynch != null && m_Asynch.isDone)
		{
			if (m_Animator)
			{
				// Holds the splash on screen until its animation has left the splash state, even
				// if loading is already done.
				if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_SplashAnim))
				{
					return;
				}
			}
			UtilsPlugin.GetInstance().HideNativeLoading ();
            Destroy(gameObject);


		}
		else if (m_CountDownToAsynch > 0)
		{
			m_CountDownToAsynch -= Time.deltaTime;
			
			if (m_CountDownToAsynch <= 0)
			{
				StartAsynchLoad();
			}
		}
					
	}
}
