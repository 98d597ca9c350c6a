/*
 * Holds a touched object, its position and a touch index.
 */
using UnityEngine;

public class TouchInfo3D
{
	public GameObject objGame;
	public Vector3 touchPos;
	public int touchIndex;
}
