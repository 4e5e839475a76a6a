using UnityEngine;

[ExecuteInEditMode]
public class Presets
{
    public enum PresetType { None, Left, Right, Up, Down }
    public Vector3 _position = new Vector3(0f,0f, 0f);
    public Vector3 _rotation = new Vector3(0f, 0f, 0f);
    public Vector3 _scale = new Vector3(1f, 1f, 1f);

    static Presets _presets;
    /// <summary>
    /// Each call makes a fresh instance and writes it into the shared static field, so keeping a
    /// returned object is safe, but the static field only ever holds the last one made.
    /// </summary>
    public static Presets CreateInstance(PresetType type)
    {
        _presets = new Presets();
        switch (type)
        {
            case PresetType.None:
                _presets.Init( new Vector3(0,0,0) ,new Vector3(0,0,0), new Vector3(1,1,1));
                break;
            case PresetType.Left:
                Vector3 _posL = new Vector3(0, 0, 0);
                // Every preset keeps position zero and scale one and only changes rotation,
                // turning 90 degrees around Y for Left and Right or around Z for Up and Down.
                Vector3 _rotL = new Vector3(0, 90, 0);
                Vector3 _scaleL = new Vector3(1, 1, 1);
                _presets.Init(_posL, _rotL, _scaleL);
                break;
            case PresetType.Right:
                Vector3 _posR = new Vector3(0, 0, 0);
                Vector3 _rotR = new Vector3(0, -90, 0);
                Vector3 _scaleR = new Vector3(1, 1, 1);
                _presets.Init(_posR, _rotR, _scaleR);
                break;
            case PresetType.Up:
                Vector3 _posU = new Vector3(0, 0, 0);
                Vector3 _rotU = new Vector3(0, 0, 90);
                Vector3 _scaleU = new Vector3(1, 1, 1);
                _presets.Init(_posU, _rotU, _scaleU);
                break;
            case PresetType.Down:
                Vector3 _posD = new Vector3(0, 0, 0);
                Vector3 _rotD = new Vector3(0, 0, -90);
                Vector3 _scaleD = new Vector3(1, 1, 1);
                _presets.Init(_posD, _rotD, _scaleD);
                break;
            // Values not listed fall back to the identity transform, the same as None.
            default:
                _presets.Init(new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(1, 1, 1));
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
