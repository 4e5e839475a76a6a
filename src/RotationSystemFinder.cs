/*
 * Calls ResetStage on every active RotationSystem in the loaded scenes.
 */
using UnityEngine;

public class RotationSystemFinder : MonoBehaviour
{
    public void ResetAllRotationSystems()
    {
        foreach (var item in FindObjectsOfType<RotationSystem>())
        {
            item.ResetStage();
        }
    }
}
