/*
 * Plays a course made of Step entries. Every slide change goes through DisplaySlide. It fires the
 * static OnSlideChanged event, runs the exit events of the slide being left and hides its
 * geometry. It then shows the new slide's geometry, applies its transform offset and materials,
 * and re-enables colliders on labels and objective targets before running the enter events.
 * previousSlide is updated only at the end, so listeners can still read both the old and new slide
 * during the change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[ExecuteAlways]
public class HCoursePlayer : MonoBehaviour
{
    public string courseName;
    [HideInInspector] public string courseID;
    public Step[] slides;
    /// <summary>
    /// Both start at 0, so the first DisplaySlide(0) from Start treats slide 0 as both the slide
    /// being left and the slide being entered.
    /// </summary>
    private int currentSlide,
        previousSlide;

    public Transform geometryOffset;

    [Space(5)]
    public Material hoverMaterial;

    public UnityEvent onSlideChange;

    //VARIABLE (Go To Previous Slide) METHOD
    public void DecrementSlide()
    {
        // At the first slide the index stays put, but the slide is still shown again.
        if (currentSlide > 0)
        {
            currentSlide--;
        }
        else
        {
            Debug.Log("<color=#f00>No Slide Found</color>");
        }
        DisplaySlide(currentSlide);
    }

    //VARIABLE (Go To Next Slide) METHOD
    public void IncrementSlide()
    {
        // At the last slide the index stays put, but the slide is still shown again.
        if (currentSlide < slides.Length - 1)
        {
            currentSlide++;
        }
        else
        {
            Debug.Log("<color=#f00>No Slide Found</color>");
        }
        DisplaySlide(currentSlide);
    }
    public delegate void SlideChange();
    /// <summary>
    /// Static, so every listener hears changes from any HCoursePlayer.
    /// </summary>
    public static event SlideChange OnSlideChanged;

    public void Start()
    {
        DisplaySlide(currentSlide);
    }

    public void DisplaySlide(int index)
    {
        currentSlide = index;
        #region Analytics
        // Invoke OnSlideChanged event
        // This powers analytics and popups.
        if(index == 0) // Ensures it's the first step
        {
            Jalvatec.Analytics.ReportAnalytics("StartReport");
        }else if(index == slides.Length - 1) // Ensures it's the last step
        {
            Jalvatec.Analytics.ReportAnalytics("EndReport");
        }
        // At this point currentSlide already holds the new index and previousSlide still holds the
        // old one, so GetPreviousSlide and GetCurrentSlide return the slide being left and the
        // slide being entered.
        OnSlideChanged?.Invoke();
        #endregion
        //Custom Events For Exiting A Slide
        slides[previousSlide].onSlideExit.Invoke();
        // Hiding before showing matters: a target listed on both slides is switched off and then
        // back on, so it ends up active.
        ToggleGeometry(previousSlide, false);
        ToggleGeometry(index, true);

        //Apply Transform Offset
        if(geometryOffset != null)
        {
            ApplyOffset(index);
        }
        
        OnSlideChanged?.Invoke();

        //Materials
        SwapMaterial(previousSlide, false);
        // The call with false only makes sure a MaterialSwitch exists on each target; materials
        // are set only for the slide being entered.
        SwapMaterial(index, true);

        // Selectables
        List<CourseLabel> _courseLabels = GetCurrentSlide().labels;
        
        // This loop restores the colliders for labels specified for this step.
        for (int k = 0; k < _courseLabels.Count; k++)
        {
            // ToggleGeometry has just disabled the colliders of show targets, so each label target
            // gets its collider back here and gets a MeshCollider if it has none.
            GameObject _targetObject = _courseLabels[k].target;
            if (_targetObject == null)
            {
                continue;
            }
            Collider _targetCollider = _targetObject.GetComponent<Collider>();
            if (_targetCollider == null)
            {
                _targetCollider = _targetObject.AddComponent<MeshCollider>();
            }
            _targetCollider.enabled = true;
            
        }

        // Runs after ToggleGeometry for the same reason: objective targets that are also show
        // targets must have their colliders enabled again.
        RestoreSelectableColliders(index);
        
        CheckModelLayer(index);
        //Update the previous slide with the current slide as this call was successful.
        previousSlide = index;
        //Custom Events For Entering A Slide
        slides[index].onSlideEnter.Invoke();
    }


    #region Course Functions
    public string GetCourseTitle()
    {
        return courseName;
    }

    public int GetCurrentSlideIndex()
    {
        return currentSlide;
    }

    public int GetPreviousSlideIndex()
    {
        return previousSlide;
    }

    /// <summary>
    /// Throws if slides is empty.
    /// </summary>
    public Step GetCurrentSlide()
    {
        return slides[currentSlide];
    }

    public Step GetPreviousSlide()
    {
        return slides[previousSlide];
    }

    public int GetSlidesLength()
    {
        return slides.Length;
    }

    /// <summary>
    /// Showing also activates each inactive ancestor, so the target is actually visible. Hiding
    /// deactivates only the target itself. In both cases the target's collider is disabled.
    /// </summary>
    private void ToggleGeometry(int slide, bool value)
    {
        for (int i = 0; i < slides[slide].visibility_show_targets.Length; i++)
        {
            GameObject _target = slides[slide].visibility_show_targets[i];
            if (_target != null)
            {
                // Recursive activate up to top most parent
                if (value)
                {
                    SetFamilyActive(_target.transform, value);
                }
                else
                {
                    _target.gameObject.SetActive(value);
                }

                Collider _targetCollider = _target.GetComponent<Collider>();
                if (_targetCollider != null)
                {
                    _targetCollider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Adds and initialises a MaterialSwitch on targets that lack one; only the value true applies
    /// newMaterial.
    /// </summary>
    private void SwapMaterial(int slide, bool value)
    {
        for (int i = 0; i < slides[slide].swapTargets.Count; i++)
        {
            Material _swapMat = slides[slide].swapTargets[i].newMaterial;
            for (int j = 0; j < slides[slide].swapTargets[i].targets.Count; j++)
            {
                if (slides[slide].swapTargets[i].targets[j] != null)
                {
                    MaterialSwitch _matSwitch = slides[slide].swapTargets[i].targets[j].GetComponent<MaterialSwitch>();
                    if (_matSwitch == null)
                    {
                        _matSwitch = slides[slide].swapTargets[i].targets[j].AddComponent<MaterialSwitch>();
                        _matSwitch.Initialize();
                    }
                    if (value)
                    {
                        _matSwitch.SetMaterials(_swapMat);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Overwrites the offset transform's local position, rotation and scale with the slide's
    /// values; it is not additive.
    /// </summary>
    private void ApplyOffset(int index)
    {
        geometryOffset.localPosition = slides[index]._position;
        geometryOffset.localEulerAngles = slides[index]._rotation;
        geometryOffset.localScale = slides[index]._scale;
    }
    //* (Method) CheckModelLayer
    //* Verify Model Layer For Prompts
    //*\
    //* This method takes in a slide index and checks all of the objects associated
    //* with objectives and if they do not by default have the model layer set, it will
    //* warn the user via a debug message.
     
    private void CheckModelLayer(int index)
    {
        List<GameObject> _objectiveTargets = new List<GameObject>();
        
        for (int i = 0; i < slides[index].objectives.Count; i++)
        {
                if (slides[index].objectives[i].actionTarget != null)
                {
                    _objectiveTargets.Add(slides[index].objectives[i].actionTarget);
                }
        }
        
        foreach (GameObject target in _objectiveTargets)
        {
            if (target.layer != 8)
            {
                Debug.LogError($"<color=#ff0> Please check that {target} is on the Model Layer </color>");
            }
        }
    }

    /// <summary>
    /// Climbs the parent chain while a parent's activeInHierarchy differs from value. For target C
    /// under B under A, with only A active, it activates C, then B, then stops because A is already
    /// active.
    /// </summary>
    void SetFamilyActive(Transform trans, bool value)
    {
        trans.gameObject.SetActive(value);
        if(trans.parent != null)
        {
            if(trans.parent.gameObject.activeInHierarchy != value)
            {
                SetFamilyActive(trans.parent, value);
            }
        }
    }
    /// <summary>
    /// Objective targets with no action target are logged with 1-based slide and objective numbers;
    /// targets without a collider are skipped and not given one.
    /// </summary>
    void RestoreSelectableColliders(int index)
    {
        List<GameObject> _objectiveTargets = new List<GameObject>();
        for (int i = 0; i < slides[index].objectives.Count; i++)
        {
            if (slides[index].objectives[i].actionTarget != null)
            {
                _objectiveTargets.Add(slides[index].objectives[i].actionTarget);
            }
            else
            {
                Debug.Log($"<color=#ff0>Missing action target for selectable on slide {index + 1} objective {i+1}</color>");
            }
        }
        foreach (GameObject target in _objectiveTargets)
        {
            Collider _collider = target.GetComponent<Collider>();
            if (_collider != null)
            {
                _collider.enabled = true;
            }
        }
    }
    #endregion
}
