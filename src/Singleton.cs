/*
 * Instance returns a cached T, searching the scene on first use or after it is destroyed, else
 * adding T to a new GameObject named after T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T g_Instance;

	public static T Instance
	{
		get
		{
			if (g_Instance == null)
			{
				g_Instance = FindObjectOfType<T>();

				if (g_Instance == null)
				{
					GameObject singleton = new GameObject(typeof(T).Name);
					g_Instance = singleton.AddComponent<T>();
				}
			}

			return g_Instance;
		}
	}
}
