/*
 * Holds inspector links to a UI parent transform and three canvas objects; Awake does nothing.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using AldaRex;

public class CanvasManager : MonoBehaviour 
{
	public Transform	UI_Parent;
	public GameObject	objCanvasMenu;
	public GameObject	objCanvasIngameMenu;
	public GameObject	objCanvasShared;

	void Awake ()
	{
	}
}
