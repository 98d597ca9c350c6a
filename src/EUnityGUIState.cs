/// <summary>
/// Two GUI fade states: FadeIn is 0 and FadeOut is 1.
/// </summary>
public enum EUnityGUIState { FadeIn, FadeOut }
