using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class StepLabels : MonoBehaviour
{
    public GameObject labelObject;
    public TMP_Text labelText;
    /// <summary>
    /// Cleared every time the object is enabled.
    /// </summary>
    [HideInInspector] public bool applyLabelOffset;
    public Vector2 labelOffset;

    
    private void OnEnable()
    {
        HCoursePlayer.OnSlideChanged += SetLabels;
        applyLabelOffset = false;
    }

    private void OnDisable()
    {
        HCoursePlayer.OnSlideChanged -= SetLabels;
    }

    /// <summary>
    /// Runs on each OnSlideChanged; it needs an HCoursePlayer in the scene and turns off the labels
    /// of the previous slide before setting up those of the current one.
    /// </summary>
    void SetLabels()
    {
        RemoveLabels(FindObjectOfType<HCoursePlayer>().GetPreviousSlide().labels);
        SetupLabels(FindObjectOfType<HCoursePlayer>().GetCurrentSlide().labels);
    }

    /// <summary>
    /// Components are disabled and not removed, so they can be turned back on later without adding
    /// them again.
    /// </summary>
    void RemoveLabels(List<CourseLabel> previousLabels)
    {
        for (int i = 0; i < previousLabels.Count; i++)
        {
            GameObject _target = previousLabels[i].target;
            if (_target != null)
            {
                Label _targetLabel = _target.GetComponent<Label>();
                Collider _targetCollider = _target.GetComponent<Collider>();
                MaterialSwitch _targetMatSwitch = _target.GetComponent<MaterialSwitch>();

                if(_targetLabel != null)
                {
                    _targetLabel.enabled = false;
                }
                if(_targetCollider != null)
                {
                    _targetCollider.enabled = false;
                }
                if(_targetMatSwitch != null)
                {
                    _targetMatSwitch.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Adds a Label, a MeshCollider and a MaterialSwitch where they are missing, so each target
    /// ends up clickable and ready to highlight; null targets are skipped.
    /// </summary>
    void SetupLabels(List<CourseLabel> currentLabels)
    {
        //Loop Through Each Target To Apply Label System
        for (int i = 0; i < currentLabels.Count; i++)
        {
            // Target Object to Show Labels from
            GameObject _target = currentLabels[i].target;
            if(_target != null)
            {
                // Grab Target Label Component
                Label _targetLabel = _target.GetComponent<Label>();
                // Grab Target Collider Component
                Collider _targetCollider = _target.GetComponent<Collider>();
                // Grab Target Material Switch Component
                MaterialSwitch _targetMatSwitch = _target.GetComponent<MaterialSwitch>();

                //If it doesn't have the Label Component add one.
                if (_targetLabel == null)
                {
                    _targetLabel = _target.AddComponent<Label>();
                }
                // Assign text value by looking at the label text value.
                _targetLabel.label = currentLabels[i].text;
                //Enable the label component again
                _targetLabel.enabled = true;

                //If it doesn't have the Collider Component add one.
                if (_targetCollider == null)
                {
                    // A MeshCollider is added only when the target has no collider of any kind, so
                    // an existing one is reused.
                    _targetCollider = _target.AddComponent<MeshCollider>();
                }
                // Enable the collider again
                _targetCollider.enabled = true;

                //If it doesn't have the Material Switch Component add one.
                if (_targetMatSwitch == null)
                {
                    _targetMatSwitch = _target.AddComponent<MaterialSwitch>();
                    // Runs once, only on a MaterialSwitch that was just added.
                    _targetMatSwitch.Initialize();

                }
                _targetMatSwitch.enabled = true;
            }
        }
    }
}
