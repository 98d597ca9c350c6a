using UnityEngine;


/// <summary>
/// Side tests returning 0 for left, 1 for right and 2 when neither applies.
/// </summary>
public static class MathUtility
{
    /// <summary>
    /// Use the curTransform info to check if it is on the left or right hand side of the Vec3
    /// </summary>
    /// <param name="curTransform">the transform we are using</param>
    /// <param name="tarPosition">the position we wish to give to take into account</param>
    ///
    /// <returns> 0 for left, 1 for right, 2 for center</returns>
    public static int CheckLeftOrRight(Transform curTransform, Vector3 tarPosition)
    {
        // In local space the sign of x gives the side relative to the transform's right axis; x
        // exactly 0 counts as centre, which includes points straight ahead or behind.
        Vector3 localCoords = curTransform.InverseTransformPoint(tarPosition);

        if (localCoords.x < 0.0)
        {
            //The point is on the left.
            return 0;
        }
        else if (localCoords.x > 0.0)
        {
            //The point is on the right.
            return 1;
        }
        else
        {
            //The point is on the same spot as you.
            return 2;
        }
    }

    public static int CheckLeftOrRight(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // The cross product points along up for one turn direction and against it for the other; a
        // target parallel to fwd gives 0 and so returns 2.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir < 0.0)
        {
            //The point is on the left.
            return 0;
        }
        else if (dir > 0.0)
        {
            //The point is on the right.
            return 1;
        }
        else
        {
            //The point is on the same spot as you.
            return 2;
        }
    }

    /// <summary>
    /// Compares facing directions rather than positions; returns 1 when both forwards point the
    /// same general way, with vecResult as their sum, else 0 with their difference.
    /// </summary>
    public static int CheckLeftOrRight(Transform curTransform, Transform tarTransform, out Vector3 vecResult)
    {
        float dot = Vector3.Dot(curTransform.forward, tarTransform.forward);

        int returnVal = 0;

        if (dot > 0)
        {
            vecResult = curTransform.forward + tarTransform.forward;
            returnVal = 1;
        }
        else
        {
            vecResult = curTransform.forward - tarTransform.forward;
            returnVal = 0;
        }

        // Draws a debug ray 100 times the result vector long; this has no effect on the return
        // value.
        Debug.DrawRay(curTransform.position, vecResult * 100, Color.green);

        return returnVal;
    }

    /// <summary>
    /// Negated 2D cross product: A = (1,0), B = (0,1) gives -1, so 0 is returned; parallel vectors
    /// give 2.
    /// </summary>
    public static float CheckLeftOrRight(Vector2 A, Vector2 B)
    {
        float cross = (-A.x * B.y) + (A.y * B.x);
        if (cross < 0)
        {
            return 0f;
        }
        if (cross > 0)
        {
            return 1f;
        }
        else
        {
            //The point is on the same spot as you.
            return 2f;
        }
    }
}
