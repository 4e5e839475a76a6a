using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Fires onSelect when its object is clicked; StepObjectives forwards it to the objective.
/// </summary>
public class SelectableMesh : MonoBehaviour
{
    public UnityEvent onSelect;

    private void OnMouseDown()
    {
        onSelect.Invoke();
    }
}
