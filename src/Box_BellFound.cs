using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Popup showing the keys won: it scales in, waits, then shrinks while moving to finalPos.
/// </summary>
public class Box_BellFound : MonoBehaviour
{
	public	FontSelector	txtNumKeys;

	public Vector3			finalPos;
	Vector3					origPos;
	public RectTransform	transformBox;

	// A static reference to the Box_BellFound instance
	// so we can access it from anywhere
	private static Box_BellFound s_Instance = null;
	
	// This defines a static instance property that
	// attempts to find the object in the
	// scene and returns it to the caller.
	public static Box_BellFound instance
	{
		get 
		{
			if (s_Instance == null) 
			{
				s_Instance = FindObjectOfType(typeof(Box_BellFound)) as Box_BellFound;
				
				if (s_Instance == null)
				{
					Debug.Log("Could not locate an MenuManager object. \n You have to have exactly one MenuManager in the scene.");
				}
			}
			return s_Instance;
		}
	}

	// Ensure that the instance is destroyed when the game is stopped in the editor.
	void OnApplicationQuit()
	{
		s_Instance = null;
	}
	
	void Start()
	{ 
		// The start position is saved so every Show starts from the same place.
		origPos = transformBox.anchoredPosition3D;
	}

	public void Show(int numKeys)
	{
		// For example, 3 keys shows "x3".
		txtNumKeys.SetText("x" + numKeys.ToString());

		transformBox.anchoredPosition3D = origPos;

		StartCoroutine(ShowBellBehaviour());
	}

	IEnumerator ShowBellBehaviour()
	{
		transformBox.DOScale(1, 0.5f).SetEase(Ease.OutQuart);

		// The box stays up 2 s from the start of the scale-in. It then moves for 0.5 s, and the
		// shrink starts 0.3 s into that move.
		yield return new WaitForSeconds(2);

		transformBox.DOScale(0, 0.5f).SetEase(Ease.OutQuart).SetDelay(0.3f);
		// Snapping is on, so positions are rounded to whole units.
		transformBox.DOAnchorPos3D(finalPos, 0.5f, true);
	}
}
