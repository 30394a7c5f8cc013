/*
 * Draws one immediate-mode GUI button at position showing image, with an empty click branch.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MenuScript : MonoBehaviour
{
	public Rect position;

	public Texture image;

	public virtual void OnGUI()
	{
		if (GUI.Button(position, image))
		{
		}
	}

	public virtual void Main()
	{
	}
}
