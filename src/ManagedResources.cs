using UnityEngine;

public class ManagedResources : MonoBehaviour
{

		void Start ()
		{
				// Keeps the shared resources alive across scene loads; PR_ResourcesManager relies
				// on finding this object by name to avoid creating a second copy.
				DontDestroyOnLoad (this.gameObject);//so this object never gets destroyed
		}
}
