/*
 * Moves this object under mainParent, keeping its local position, rotation and scale, then
 * destroys its former parent.
 */
using UnityEngine;

    public class ParentChanger : MonoBehaviour
    {
        public Transform mainParent;
        
        void Start ()
        {
            Transform parent = transform.parent;
            if(mainParent != null)
                transform.SetParent(mainParent, false);
			// The former parent is destroyed even when mainParent is unset, and this object is
			// then destroyed with it as its child.
			Destroy (parent.gameObject);
        }
    }
