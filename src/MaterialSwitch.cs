using UnityEngine;

/// <summary>
/// Keeps the current look of its object's renderer, and shows the course's hoverMaterial while the
/// pointer is over the object.
/// </summary>
public class MaterialSwitch : MonoBehaviour
{
    Renderer targetRenderer;
    Material[] originalMaterials;
    Material[] currentMaterials;

    /// <summary>
    /// Remembers the renderer and its materials, which stay the current look until SetMaterials.
    /// </summary>
    public void Initialize()
    {
        targetRenderer = GetComponent<Renderer>();
        originalMaterials = targetRenderer.materials;
        currentMaterials = originalMaterials;
    }

    /// <summary>
    /// Puts the material in every slot and keeps it as the current look.
    /// </summary>
    public void SetMaterials(Material material)
    {
        currentMaterials = new Material[originalMaterials.Length];
        for (int i = 0; i < currentMaterials.Length; i++)
        {
            currentMaterials[i] = material;
        }
        targetRenderer.materials = currentMaterials;
    }

    private void OnMouseEnter()
    {
        Material _hoverMaterial = FindObjectOfType<HCoursePlayer>().hoverMaterial;
        if (_hoverMaterial != null)
        {
            Material[] _hover = new Material[currentMaterials.Length];
            for (int i = 0; i < _hover.Length; i++)
            {
                _hover[i] = _hoverMaterial;
            }
            targetRenderer.materials = _hover;
        }
    }

    private void OnMouseExit()
    {
        targetRenderer.materials = currentMaterials;
    }
}
