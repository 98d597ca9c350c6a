using UnityEngine;
using System.Collections; //ArrayList

/// <summary>
/// Routes first-touch or left-mouse input to 3D objects via SendMessage and to global listeners via
/// Messenger; the instance getter finds the scene copy lazily and caches it.
/// </summary>
public class InputManager3D : MonoBehaviour {
	public Camera cam;
	public Camera cam2D;

	static private InputManager3D s_Instance = null;
	static public InputManager3D instance
	{	get 
		{	if (s_Instance == null) 
			{	s_Instance = FindObjectOfType(typeof(InputManager3D)) as InputManager3D;
				if (s_Instance == null) 
				{	Debug.Log("Could not locate an InputManager3D object. \n You have to have exactly one InputManager3D in the scene.");
				}
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Clearing the cached instance on quit stops a later lookup from returning a destroyed object.
	/// </summary>
	void OnApplicationQuit() 
	{	s_Instance = null;
	}

	private Vector3 m_touchPos;
	public Vector3 curTouchPos {
		get { 
			return m_touchPos;
		}
		set { 
			m_touchPos = value;
		}
	}

	private GameObject lastTouchedObj; //remember the last touched object
	private int layerBitMask = 1; //the bitmask of layers to use to filter raycast testing

	/// <summary>
	/// Awake is called before app whole appplication's the first Frame is launched
	/// </summary>
	void Awake() {
		// Raycasts only hit layers this camera renders, so anything culled by it cannot be
		// touched.
		layerBitMask = cam.cullingMask;
		cam2D = GameObject.FindGameObjectWithTag("Camera_UI").GetComponent<Camera>();
	}

	/// <summary>
	/// Function is called once per frame
	/// </summary>
	void Update () {
		// Only the touch path runs; the mouse path is never called from here, so mouse clicks
		// produce no events in this build.
		UpdateMobileInput();
	}

	/// <summary>
	/// Update the standalone input.
	/// </summary>
	void UpdateStandaloneInput() 
	{
		RaycastHit hit;
		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		// The distance is fixed at 200 units here, while the touch path uses the camera's far clip
		// plane.
		bool hitSomething = Physics.Raycast(ray, out hit, 200, this.layerBitMask);

		//Check if the user Right Clicked the start button, it's debug only
		if(Input.GetMouseButtonUp(1)) {
			TouchInfo3D touchInfo = new TouchInfo3D ();
			touchInfo.touchIndex = 0;
			touchInfo.touchPos = Input.mousePosition;

			//notify the observers something Right Clicked on screen
			Messenger<TouchInfo3D>.Invoke("RightClickedOnScreen3D", touchInfo);
		}

		//Check if the user Down Clicked somewhere
		if(Input.GetMouseButtonDown(0)) 
		{
			TouchInfo3D touchInfo = new TouchInfo3D ();
			touchInfo.touchIndex = 0;
			touchInfo.touchPos = Vector3.zero;

			// Only the collider is tested, so hit must be a value type read after Raycast; on a
			// miss it holds defaults and the object gets no message.
			if (hit.collider != null) {
				touchInfo.touchPos = hit.point;
				hit.collider.gameObject.SendMessage("ClickedOnObject3D", touchInfo, SendMessageOptions.DontRequireReceiver);//only invoke the hit object it doesn't have function will not have error
			}
		}

		//Check if the user has been holding down somewhere
		else if(Input.GetMouseButton(0)) {
			if(hitSomething) { //touched something
				if (hit.collider != null) {
					TouchInfo3D touchInfo = new TouchInfo3D ();
					touchInfo.touchIndex = 0;
					touchInfo.touchPos = hit.point;

					hit.collider.gameObject.SendMessage("HoldOnObject3D", touchInfo, SendMessageOptions.DontRequireReceiver);//only invoke the hit object it doesn't have function will not have error
					this.lastTouchedObj = hit.collider.gameObject;
				}
			} else if(this.lastTouchedObj != null) {//didn't hit anything, but we're still holding onto something, it means we've moved away from the object
				this.lastTouchedObj.SendMessage ("ExitOnObject3D", SendMessageOptions.DontRequireReceiver); //only invoke the hit object it doesn't have function will not have error
				this.lastTouchedObj = null;
			}

			this.curTouchPos = cam.ScreenToWorldPoint(Input.mousePosition);
			Messenger<Vector2>.Invoke("HoldOnScreen3D", Input.mousePosition);
		}

		//Check if the user has been holding down somewhere and now releases
		else if(Input.GetMouseButtonUp(0)) {
			this.curTouchPos = cam.ScreenToWorldPoint(Input.mousePosition);

			//notify the observers, cancelled no matter we hit something
			TouchInfo3D touchInfo = new TouchInfo3D ();
			touchInfo.touchIndex = 0;
			// On release the ray may have missed, in which case hit.point is the default zero
			// vector.
			touchInfo.touchPos = hit.point;
			Messenger<TouchInfo3D>.Invoke("CancelledOnScreen3D", touchInfo);

			if(this.lastTouchedObj != null) {
				touchInfo.touchPos = hit.point;
				this.lastTouchedObj.SendMessage ("ExitOnObject3D", SendMessageOptions.DontRequireReceiver); //only invoke the hit object it doesn't have function will not have error
				this.lastTouchedObj = null;
			}
		}
	}

	/// <summary>
	/// Update the mobile input.
	/// </summary>
	void UpdateMobileInput () {
		RaycastHit hit;
		Ray ray;
		bool hitSomething = false;

		// Only the first touch is read; further fingers are ignored entirely.
		if(Input.touchCount > 0) { //only care the first touch
			int touchNum = 0; //count the index of finger touch
			Touch curTouch = Input.touches[touchNum];

			if(touchNum > 0) { //do not care multi-touch
				return;
			}

			ray = cam.ScreenPointToRay(curTouch.position);
			this.curTouchPos = curTouch.position;

			// This overwrites the screen position set just above with a point built from the mouse
			// position, so curTouchPos ends up as that value until a later phase changes it.
			this.curTouchPos = cam.ScreenToWorldPoint(Input.mousePosition);

			//shoot a ray to see if user's finger hits something, do not user ray.distance, it's always 0
			hitSomething = Physics.Raycast(ray, out hit, cam.farClipPlane, this.layerBitMask); //mini game camera just needs a little bit range clip plane

			if(hitSomething) { //touched something
				if(hit.collider != null) {
					TouchInfo3D touchInfo = new TouchInfo3D ();
					touchInfo.touchIndex = curTouch.fingerId;
					touchInfo.touchPos = this.curTouchPos;

					hit.collider.gameObject.SendMessage("HoldOnObject3D", touchInfo, SendMessageOptions.DontRequireReceiver);//only invoke the hit object it doesn't have function will not have error
					this.lastTouchedObj = hit.collider.gameObject;
				}
			} else if(this.lastTouchedObj != null) {//didn't hit anything, but we're still holding onto something, it means we've moved away from the object
				this.lastTouchedObj.SendMessage ("ExitOnObject3D", SendMessageOptions.DontRequireReceiver); //only invoke the hit object it doesn't have function will not have error
				this.lastTouchedObj = null;
			}

			// The hold and exit messages above are sent every frame before the phase is handled,
			// so a Began touch gets both HoldOnObject3D and ClickedOnObject3D in the same frame.
			switch (curTouch.phase) {
			case TouchPhase.Began:
				hitSomething = Physics.Raycast(ray, out hit, cam.farClipPlane, this.layerBitMask); //mini game camera just needs a little bit range clip plane

				TouchInfo3D touchInfo = new TouchInfo3D();
				touchInfo.touchIndex = curTouch.fingerId;

				this.curTouchPos = cam.ScreenToWorldPoint(curTouch.position);
				// The cast to Vector2 drops the z of the world point before it is stored.
				touchInfo.touchPos = (Vector2)this.curTouchPos;

				if(hit.collider != null) {
					hit.collider.gameObject.SendMessage ("ClickedOnObject3D", touchInfo, SendMessageOptions.DontRequireReceiver); //only invoke the hit object it doesn't have function will not have error
				}

				//notify the observers something Clicked on screen
				Messenger<TouchInfo3D>.Invoke("ClickedOnScreen3D", touchInfo);
				break;

			case TouchPhase.Stationary:
				//finger touching down without moving, do nothing
				break;

			case TouchPhase.Moved:
				Messenger<Vector2>.Invoke("MovedOnArea3D", curTouch.deltaPosition);
				break;

			// Ended and Canceled both tell listeners the touch is cancelled and release the last
			// touched object, whether or not the finger was on it.
			case TouchPhase.Ended:
				TouchInfo3D touchInfo3 = new TouchInfo3D ();
				touchInfo3.touchIndex = curTouch.fingerId;

				touchInfo3.touchPos = cam.ScreenToWorldPoint(curTouch.position);

					Messenger<TouchInfo3D>.Invoke("CancelledOnScreen3D", touchInfo3); //notify the observers, it's cancelled no matter we hit something

				if(this.lastTouchedObj != null) {
					this.lastTouchedObj.SendMessage ("ExitOnObject3D", SendMessageOptions.DontRequireReceiver); //only invoke the hit object it doesn't have function will not have error
					this.lastTouchedObj = null;
				}

				break;
			case TouchPhase.Canceled:
				TouchInfo3D touchInfo2 = new TouchInfo3D ();
				touchInfo2.touchIndex = curTouch.fingerId;

				// The finger id set just above is overwritten, so a cancelled touch always reports
				// index 0.
				touchInfo2.touchIndex = 0;

				touchInfo2.touchPos = cam.ScreenToWorldPoint(curTouch.position);

					Messenger<TouchInfo3D>.Invoke("CancelledOnScreen3D", touchInfo2); //notify the observers, it's cancelled no matter we hit something

				if(this.lastTouchedObj != null) {
					this.lastTouchedObj.SendMessage ("ExitOnObject3D", SendMessageOptions.DontRequireReceiver); //only invoke the hit object it doesn't have function will not have error
					this.lastTouchedObj = null;
				}

				break;
			}
		}
	}
}
