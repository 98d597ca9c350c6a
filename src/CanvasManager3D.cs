/*
 * Switches which entry of objCanvases is shown by hiding the one last enabled here before showing
 * the next.
 */
using UnityEngine;

public class CanvasManager3D : MonoBehaviour 
{
	public GameObject[] objCanvases;
	public CanvasType3D curCanvasType;
	private GameObject curCanvas;

	public void DisableCanvas ()
	{
		if (curCanvas != null)
			curCanvas.SetActive(false);
	}

	public void EnableCanvas (CanvasType3D canvasType)
	{
		if (curCanvas != null)
			curCanvas.SetActive(false);
		// The enum's integer value is the array index, so each value needs a slot.
		curCanvas = objCanvases[(int)canvasType];
		objCanvases[(int)canvasType].SetActive(true);
	}
}
