/*
 * Builds a transform preset from a PresetType. Position is always zero and scale always one. Left
 * and Right rotate by +90 and -90 degrees about Y, Up and Down by +90 and -90 degrees about Z, and
 * None gives no rotation.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Presets
{
    public enum PresetType { None, Left, Right, Up, Down }
    public Vector3 _position = Vector3.zero;
    public Vector3 _rotation = Vector3.zero;
    public Vector3 _scale = Vector3.one;

    /// <summary>
    /// Reassigned on every CreateInstance call, but each call builds a new object, so results
    /// returned earlier keep their values.
    /// </summary>
    static Presets _presets;
    public static Presets CreateInstance(PresetType type)
    {
        _presets = new Presets();
        switch (type)
        {
            case PresetType.None:
                _presets.Init(Vector3.zero, Vector3.zero, Vector3.one);
                break;
            case PresetType.Left:
                _presets.Init(Vector3.zero, new Vector3(0, 90, 0), Vector3.one);
                break;
            case PresetType.Right:
                _presets.Init(Vector3.zero, new Vector3(0, -90, 0), Vector3.one);
                break;
            case PresetType.Up:
                _presets.Init(Vector3.zero, new Vector3(0, 0, 90), Vector3.one);
                break;
            case PresetType.Down:
                _presets.Init(Vector3.zero, new Vector3(0, 0, -90), Vector3.one);
                break;
            // Values outside the enum fall back to the same identity transform as None.
            default:
                _presets.Init(Vector3.zero, Vector3.zero, Vector3.one);
                break;
        }
        return _presets;
    }

    void Init(Vector3 position, Vector3 rotation, Vector3 scale)
    {
        _position = position;
        _rotation = rotation;
        _scale = scale;
    }
}
