using UnityEngine;

namespace AldaRex
{
	/// <summary>
	/// An empty component: attaching it adds no behaviour to a scene object.
	/// </summary>
	public class EasyPoint_Test : MonoBehaviour {

		// Use this for initialization
		void Start () {
		
		}
	}
}
