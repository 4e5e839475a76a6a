using System;
using UnityEngine;

/// <summary>
/// A step's label: the text shown while the pointer is over the target.
/// </summary>
[Serializable]
public class CourseLabel
{
    public GameObject target;
    [TextArea(1,40)] public string text;
}
