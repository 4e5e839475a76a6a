/*
 * Switches rotation on or off for a group of RotationSystem components and flips both buttons'
 * interactable state with it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RotationSystemLink : MonoBehaviour
{
    Vector3 delta;
    Vector3 previousMousePosition;
    float minDelta = 1f;

    public List<RotationSystem> rots = new List<RotationSystem>();

    public Button select;
    public Button rotate;

    /// <summary>
    /// Every value is inverted, so a second call restores the first state.
    /// </summary>
    public void ToggleRotationActive()
    {
        foreach (var item in rots)
        {
            item.calculate = !item.calculate;
        }

        if(select != null)
            select.interactable = !select.interactable;

        if(rotate != null)
            rotate.interactable = !rotate.interactable;
    }
}
