/*
 * Component whose Start and Update methods are both empty.
 */
using UnityEngine;

public class TextValidator : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
}
