/*
 * Provides static helpers for Unity objects, files, logging and rich-text colour; several are
 * extension methods and several return quietly on a null input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Utils
{
	public static void SetObjectActive(this GameObject go, bool active)
	{
		if (go != null && go.activeSelf != active)
		{
			go.SetActive(active);
		}
	}

	public static GameObject CreateNewPrefabObjectAsChildOfThisObject(ref GameObject parent, ref GameObject prefab, string name, bool worldPositionStays = false)
	{
		// With worldPositionStays false, SetParent keeps the copy's local position, rotation and
		// scale, so it sits relative to the new parent.
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		obj.name = name;
		obj.transform.SetParent(parent.transform, worldPositionStays);
		return obj;
	}

	public static void DestroyChildren(GameObject go)
	{
		if (go == null)
		{
			return;
		}

		// Goes from the last child to the first; Destroy only takes effect at the end of the
		// frame.
		for (int i = go.transform.childCount - 1; i >= 0; --i)
		{
			UnityEngine.Object.Destroy(go.transform.GetChild(i).gameObject);
		}
	}

	public static T GetOrAddComponent<T>(this Component c) where T : Component
	{
		// Adds a T only when GetComponent finds none, so two calls add at most one.
		T component = c.GetComponent<T>();
		if (component == null)
		{
			component = c.gameObject.AddComponent<T>();
		}
		return component;
	}

	public static void CreateFolderIfRequired(string path)
	{
		if (!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
	}

	public static void CreateFileIfRequired(string path)
	{
		if (!File.Exists(path))
		{
			// File.Create returns an open stream; disposing it at once closes the new empty file.
			File.Create(path).Dispose();
		}
	}

	public static void DumpException(Exception e)
	{
		Debug.Log(e.ToString());
	}

	public static void Log(string msg, ELogType type = ELogType.ELT_STANDARD)
	{
		Debug.Log(msg);
	}

	public static string WrapTextWithColorTags(this string text, Color colour)
	{
		// Alpha is dropped: colour (1, 0.4, 0) gives <color=#FF6600> around the text.
		return "<color=#" + ToHexByte(colour.r) + ToHexByte(colour.g) + ToHexByte(colour.b) + ">" + text + "</color>";
	}

	static string ToHexByte(float channel)
	{
		return Mathf.Clamp(Mathf.RoundToInt(channel * 255.0f), 0, 255).ToString("X2");
	}

	public static float GetAspectAdjustMultiplier()
	{
		return 1.0f;
	}

	public static bool IsFourThreeAspect()
	{
		return false;
	}

	public static void ListCopyIntPairs(ref List<Pair<int, int>> from, ref List<Pair<int, int>> to)
	{
		// Clears first, so passing one list as both arguments leaves it empty.
		to.Clear();
		foreach (Pair<int, int> pair in from)
		{
			to.Add(new Pair<int, int>(pair.First, pair.Second));
		}
	}

	public static void SetButtonInteractable(Button b, bool interactable)
	{
		if (b != null)
		{
			b.interactable = interactable;
		}
	}

	public static void SetRectTransFormPos(GameObject go, Vector2 pos)
	{
		RectTransform rect = go.GetComponent<RectTransform>();
		if (rect != null)
		{
			rect.anchoredPosition = pos;
		}
	}
}
