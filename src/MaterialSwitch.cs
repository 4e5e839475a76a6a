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
        currentMaterials = InEverySlot(material);
        targetRenderer.materials = currentMaterials;
    }

    private void OnMouseEnter()
    {
        Material _hoverMaterial = FindObjectOfType<HCoursePlayer>().hoverMaterial;
        if (_hoverMaterial != null)
        {
            targetRenderer.materials = InEverySlot(_hoverMaterial);
        }
    }

    private void OnMouseExit()
    {
        targetRenderer.materials = currentMaterials;
    }

    /// <summary>
    /// One material for each of the renderer's slots.
    /// </summary>
    Material[] InEverySlot(Material material)
    {
        Material[] _materials = new Material[originalMaterials.Length];
        for (int i = 0; i < _materials.Length; i++)
        {
            _materials[i] = material;
        }
        return _materials;
    }
}
