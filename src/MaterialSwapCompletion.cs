/*
 * Serializable pairing of a list of objects with one material swap.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class MaterialSwapCompletion
{
    public List<GameObject> targets;
    public SwapTarget materialSwap;
}
