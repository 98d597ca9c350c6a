/*
 * Turns touch input into Messenger broadcasts each frame, since Update calls UpdateMobileInput. A
 * touch that begins sends ClickedOnScreen, and then ClickOnEmptyArea unless the UI event system
 * finds a UI-tagged object under it. A touch that ends or is cancelled sends CancelledOnScreen.
 * Listeners subscribe by these string keys, so renaming a key means changing every listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// Payload for the Messenger events. For touches, touchPos is in screen pixels for ClickedOnScreen
/// and ClickOnEmptyArea, but is a cam3D world point for CancelledOnScreen.
/// </summary>
public class TouchInfo
{
	public GameObject objGame;
	public Vector3 touchPos;
	public int touchIndex;
}

public class InputManager : MonoBehaviour {

	private static InputManager s_Instance = null;
	public static InputManager instance {
		get {
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType (typeof(InputManager)) as InputManager;
				
				if (s_Instance == null)
					Debug.Log ("Could not locate an InputManager object. \n You have to have exactly one InputManager in the scene.");
			}
			return s_Instance;
		}
	}
	
	void OnApplicationQuit() {
		s_Instance = null;
	}
	
	Plane plane = new Plane(Vector3.up, Vector3.up);

	public Camera cam2D;
	public Camera cam3D;
	GameObject lastTouchedObj;
	int layerBitMask = 1;
	int layerBitMask2D = 1;

	public Vector3 curTouchPos { get; set;}

	/// <summary>
	/// Reads cam3D here, so cam3D must be assigned in the inspector before the object wakes, or
	/// this throws.
	/// </summary>
	void Awake(){
		layerBitMask = cam3D.cullingMask;
		layerBitMask2D = LayerMask.NameToLayer ("UI");
	}
	
	void Update () {
		UpdateMobileInput ();
	}


	/// <summary>
	/// Mouse variant: a right-button release sends ClickedOnScreen with the screen position. A
	/// left-button press sends it with the cam3D world point and then checks for UI hits the same
	/// way the touch path does.
	/// </summary>
	void UpdateStandaloneInput(){

		if (Input.GetMouseButtonUp (1)) {

			TouchInfo touchInfo = new TouchInfo ();
			touchInfo.touchIndex = 0;
			touchInfo.touchPos = Input.mousePosition;
			
			Messenger<TouchInfo>.Invoke ("ClickedOnScreen", touchInfo);
		}
		if (Input.GetMouseButtonDown (0)) {

			TouchInfo touchInfo = new TouchInfo ();
			touchInfo.touchIndex = 0;
			curTouchPos = cam3D.ScreenToWorldPoint (Input.mousePosition);
			touchInfo.touchPos = curTouchPos;
			
			PointerEventData ped = new PointerEventData(EventSystem.current);
			ped.position = Input.mousePosition;
			List<RaycastResult> rayList = new List<RaycastResult>();
			EventSystem.current.RaycastAll(ped, rayList);  // EventSystem.current is my unity UI event system

			Messenger<TouchInfo>.Invoke ("ClickedOnScreen", touchInfo);

			foreach (RaycastResult ray in rayList) {
				if (ray.gameObject.tag == "UI") {
					return;
				}
			}
		
            Messenger<TouchInfo>.Invoke("ClickOnEmptyArea", touchInfo);
		}
	}

	void UpdateMobileInput(){

		if (Input.touchCount > 0) {	
			int i = 0;

			foreach (Touch touch in Input.touches) {
				
				switch (touch.phase) {
					
					case TouchPhase.Began:

						PointerEventData ped = new PointerEventData(EventSystem.current);
						ped.position = touch.position;
						List<RaycastResult> rayList = new List<RaycastResult>();
						// RaycastAll fills rayList with every UI element under the touch.
						// ClickedOnScreen is sent before the check, so listeners get it even when
						// UI is hit.
						EventSystem.current.RaycastAll(ped, rayList);  // EventSystem.current is my unity UI event system

						TouchInfo touchInfo1 = new TouchInfo ();
						touchInfo1.touchIndex = touch.fingerId;
						touchInfo1.touchPos = touch.position;

						Messenger<TouchInfo>.Invoke ("ClickedOnScreen", touchInfo1);
						
						foreach (RaycastResult ray in rayList) {
							if (ray.gameObject.tag == "UI") {
								// This return leaves UpdateMobileInput, not just the inner loop,
								// so any later touches in Input.touches are not handled this
								// frame.
								return;
							}
						}
						
						Messenger<TouchInfo>.Invoke ("ClickOnEmptyArea", touchInfo1);

						break;

					case TouchPhase.Ended:
						
						TouchInfo touchInfo2 = new TouchInfo ();
						touchInfo2.touchIndex = touch.fingerId;
						touchInfo2.touchPos = cam3D.ScreenToWorldPoint (touch.position);
						
						Messenger<TouchInfo>.Invoke ("CancelledOnScreen", touchInfo2);
						
						break;
						
					case TouchPhase.Canceled:
						TouchInfo touchInfo3 = new TouchInfo ();
						touchInfo3.touchIndex = touch.fingerId;
						touchInfo3.touchIndex = 0;
						touchInfo3.touchPos = cam3D.ScreenToWorldPoint (touch.position);
						
						Messenger<TouchInfo>.Invoke ("CancelledOnScreen", touchInfo3);

						break;
				}
			
				i++;
			}
		}
	}
}
