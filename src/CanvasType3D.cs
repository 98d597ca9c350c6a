/// <summary>
/// Names four 3D scene canvases, with None as the fifth, final value.
/// </summary>
public enum CanvasType3D
{
    Scene001_Cabin,
    Scene002_AlleyWay_Level01,
    Scene003_StoreRoom,
    Scene004_MusterStation,
    None
}
