/*
 * Picks a gizmo shape, a sphere or a cube, each either wireframe or solid.
 */
using UnityEngine;

namespace ExitGames.Client.GUI
{
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
}
