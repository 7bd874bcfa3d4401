/// <summary>
/// What a camera-target timeline clip does with its target.
/// </summary>
public enum PC2DAddOrRemoveCameraTarget
{
    Add,
    Remove
}
