/*
 * Collects every mesh renderer under this object in Awake, and ChangeMaterialToDestroyed later
 * sets destroyedMaterial as the shared material on each of them; renderers added after Awake are
 * not switched.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    public Material destroyedMaterial;

    private MeshRenderer[] meshRenderers;
    private Material[] toChangeMaterials;

    private void Awake()
    {
        meshRenderers = GetComponentsInChildren<MeshRenderer>();
        toChangeMaterials = new Material[meshRenderers.Length];
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            toChangeMaterials[i] = destroyedMaterial;
        }
    }
    public void ChangeMaterialToDestroyed()
    {
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].sharedMaterial = toChangeMaterials[i];
        }
    }
}
