/*
 * Serializable description of one course step: its texts, the objects it shows and hides, its
 * labels, animations and material swaps, its enter and exit events, its attachments and
 * objectives. It also holds a transform for the object named "Models". OnValidate pushes that
 * transform onto the object, and ApplyTransformClicked sets the transform from the chosen preset.
 * ResetTransformClicked returns both the object and the stored values to the identity transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
[ExecuteInEditMode]
public class Step {
    
    [TextArea(1,40)] 
    public string slideText;

    [TextArea(1,40)] 
    public string titleText;

    [TextArea(5,40)] 
    public string stepInstructions;

    [Tooltip("Activation of objects will enable any renderers or colliders that exist for the parent and all children of the targets defined here.")]
    public GameObject[] visibility_show_targets;

    [Tooltip("Deactivation of objects will disable any renderers or colliders that exist for the parent and all children of the targets defined here.")]
    public GameObject[] visibility_hide_targets;
    public List<CourseLabel> labels;
    public List<CourseAnimation> animations;

    [Tooltip("World Position - Use to overwrite default Vector3.zero")]
    public Vector3 _position = Vector3.zero;

    [Tooltip("World Scale - Use to overwrite default Vector3.zero")]
    public Vector3 _scale = Vector3.one;

    [Tooltip("Rotation - Use to overwrite default Vector3.zero")]
    public Vector3 _rotation = Vector3.zero;

    [Tooltip("This number will be multiplied by the scale to calculate the zoom")]
    public float _zoomScale = 1;
    /// <summary>
    /// Chosen preset for ApplyTransformClicked; None keeps the step's own position, rotation and
    /// scale.
    /// </summary>
    public Presets.PresetType _preset;
    public List<SwapTarget> swapTargets = new List<SwapTarget>();
    public UnityEvent onSlideEnter;
    public UnityEvent onSlideExit;

    [Tooltip("This toggle allows the user to select an object and pull it to their hands in VR.")]
    public bool allowExamination;
    [Tooltip("Supporting Model Materials (i.e. Video Files, Images, Text")]
    public List<InteractiveAttachment> interactiveAttachments;
    public List<AnimationAttachment> animationAttachments;

    [Tooltip("Step Level Objectives (i.e. Actions like selecting a model)")]
    public List<Objective> objectives;
    
    /// <summary>
    /// Filled once by GeneratePresets with the four non-None presets, keyed by TransformPreset.
    /// </summary>
    Hashtable presets;
    public enum TransformPreset { None, Left, Right, Up, Down }

    public bool _CameraFocus = true;
    
    /// <summary>
    /// For None, the stored values are applied to "Models". Any other preset is applied and also
    /// copied into _position, _rotation and _scale, so it persists and OnValidate reapplies it.
    /// Nothing happens when no "Models" object exists.
    /// </summary>
    void ApplyTransformClicked()
    {
        if (GameObject.Find("Models"))
        {
            GameObject _modelsGroup = GameObject.Find("Models");
            Presets _currentPreset = Presets.CreateInstance(_preset);
            if(_preset == Presets.PresetType.None)
            {
                _modelsGroup.transform.position = _position;
                _modelsGroup.transform.rotation = Quaternion.Euler(_rotation);
                _modelsGroup.transform.localScale = _scale;
            } else
            {
                _modelsGroup.transform.position = _currentPreset._position;
                _modelsGroup.transform.rotation = Quaternion.Euler(_currentPreset._rotation);
                _modelsGroup.transform.localScale = _currentPreset._scale;
                _position = _currentPreset._position;
                _rotation = _currentPreset._rotation;
                _scale = _currentPreset._scale;
            }

        }
    }
    /// <summary>
    /// The stored values are reset even when no "Models" object is found.
    /// </summary>
    void ResetTransformClicked()
    {
        if (GameObject.Find("Models"))
        {
            GameObject _modelsGroup = GameObject.Find("Models");
            _modelsGroup.transform.position = Vector3.zero;
            _modelsGroup.transform.rotation = Quaternion.Euler(Vector3.zero);
            _modelsGroup.transform.localScale = Vector3.one;
        }

        _position = Vector3.zero;
        _rotation = Vector3.zero;
        _scale = Vector3.one;
    }
    /// <summary>
    /// Builds the preset table on first use, then pushes the stored transform onto "Models"
    /// whenever one is found.
    /// </summary>
    void OnValidate()
    {
        if (presets == null) { GeneratePresets(); }
        if (GameObject.Find("Models") != null)
        {
            GameObject _modelsGroup = GameObject.Find("Models");
            _modelsGroup.transform.position = _position;
            _modelsGroup.transform.rotation = Quaternion.Euler(_rotation);
            _modelsGroup.transform.localScale = _scale;
        }
    }
    /// <summary>
    /// Hashtable.Add throws on a duplicate key, which is why this runs only while presets is null.
    /// </summary>
    void GeneratePresets()
    {
        presets = new Hashtable();
        presets.Add(TransformPreset.Left, Presets.CreateInstance(Presets.PresetType.Left));
        presets.Add(TransformPreset.Right, Presets.CreateInstance(Presets.PresetType.Right));
        presets.Add(TransformPreset.Up, Presets.CreateInstance(Presets.PresetType.Up));
        presets.Add(TransformPreset.Down, Presets.CreateInstance(Presets.PresetType.Down));
    }
}
