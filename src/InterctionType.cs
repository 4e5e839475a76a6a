/// <summary>
/// The kind of an Interaction; no caller names a value yet.
/// </summary>
public enum InterctionType
{
    NONE
}
