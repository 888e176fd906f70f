/*
 * Lets any GameObject trigger the shared button-click sound.
 */
using UnityEngine;

public static class SFXExtensions
{
	public static void PlayButtonClick(this GameObject go)
	{
		Singleton<SFXManager>.Instance.PlayButtonClick();
	}
}
