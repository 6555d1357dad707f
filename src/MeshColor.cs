/*
 * Tints the mesh renderer with the serialized color on Awake by setting _BaseColor through a
 * material property block.
 */
using UnityEngine;

public class MeshColor : MonoBehaviour
{
    private MeshRenderer _meshRenderer;
    [SerializeField] private Color _color;
    private MaterialPropertyBlock _materialPropertyBlock;

    void Awake()
    {
        _meshRenderer = transform.GetComponent<MeshRenderer>();
        _materialPropertyBlock = new MaterialPropertyBlock();

        // Fetching the current block first preserves other overrides.
        _meshRenderer.GetPropertyBlock(_materialPropertyBlock);
        _materialPropertyBlock.SetColor("_BaseColor", _color);
        _meshRenderer.SetPropertyBlock(_materialPropertyBlock);
    }
}
