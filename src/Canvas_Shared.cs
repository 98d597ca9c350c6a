/*
 * Keeps its game object across scene loads, starting from Awake.
 */
using UnityEngine;

public class Canvas_Shared : MonoBehaviour 
{
	void Awake ()
	{	DontDestroyOnLoad(gameObject);
	}
}
