/*
 * One material and the objects it is applied to; HCoursePlayer sets it on each target through a
 * MaterialSwitch when a step is entered.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
[Serializable]
public class SwapTarget
{
    [Tooltip("New Material to apply to Swap Targets list.")]
    public Material newMaterial;
    [Tooltip("List of Models to Apply New Material to.")]
    public List<GameObject> targets;

}
