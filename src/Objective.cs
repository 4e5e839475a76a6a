using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A step's objective: selecting the action target completes it and fires onSelect.
/// </summary>
[Serializable]
public class Objective
{
    public string objectiveTitle;
    [TextArea(1,40)] public string objectiveInstruction;
    public GameObject actionTarget;
    [Tooltip("Hides the objective's row while its target stays selectable.")]
    public bool hideObjective;
    public UnityEvent onSelect;
}
