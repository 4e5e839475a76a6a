using UnityEngine;

/// <summary>
/// Shows its text in the scene's StepLabels label object while the pointer is over its object.
/// </summary>
public class Label : MonoBehaviour
{
    public string label;

    private void OnMouseEnter()
    {
        StepLabels _stepLabels = FindObjectOfType<StepLabels>();
        _stepLabels.labelText.text = label;
        _stepLabels.labelObject.SetActive(true);
    }

    private void OnMouseExit()
    {
        FindObjectOfType<StepLabels>().labelObject.SetActive(false);
    }
}
