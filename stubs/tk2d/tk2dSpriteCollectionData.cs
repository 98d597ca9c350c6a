// Stand-in of 2D Toolkit's tk2dSpriteCollectionData: only the type name, which src's
// tk2dRuntime/ISpriteCollectionForceBuild.cs names and nothing implements.
public class tk2dSpriteCollectionData
{
}
