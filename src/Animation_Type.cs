/// <summary>
/// Which animation an AnimationAttachment uses.
/// </summary>
public enum Animation_Type
{
    NONE,
    BLENDSHAPE,
    MECHANIM
}
