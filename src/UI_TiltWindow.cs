/*
 * Tilts this transform a few degrees toward the mouse, easing from the starting local rotation.
 */
using UnityEngine;

public class UI_TiltWindow : MonoBehaviour
{
    private Transform mTrans;
    private Quaternion mStart;
    public Vector2 range = new Vector2(5f, 3f);

    private Vector2 mRot = Vector2.zero;

    void Start () {
        mTrans = transform;
        mStart = mTrans.localRotation;
    }

    void Update () {
        Vector3 pos = Input.mousePosition;

        float halfWidth = Screen.width  * 0.5f;
        float halfHeight = Screen.height * 0.5f;

        // Maps the mouse to -1..1 across the screen: center gives 0, the right edge gives 1, and
        // positions off screen are clamped.
        float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth, -1f, 1f);
        float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight, -1f, 1f);
        // Moves 5·deltaTime of the way toward the target each frame, about 8% at 60 fps, which
        // smooths the motion.
        mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

        // Vertical mouse offset pitches and horizontal offset yaws; with range (5, 3) the limits
        // are 3° of pitch and 5° of yaw from the start.
        mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
    }
}
