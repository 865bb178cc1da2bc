/*
 * Clips the rendering of listed objects to the screen rectangle of this RectTransform. Start takes
 * each listed object's Renderer material and swaps in one of four area shaders, chosen by the list
 * the object is in. It then writes the rectangle into each material's _Area vector. This happens
 * once, so moving or resizing the rectangle later does not update the materials.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaskArea : MonoBehaviour
{
    #region Public Vars
    public List<GameObject> uiMaskGameObjects;
    public List<GameObject> particleMaskGameObjects;
    private List<Material> uiMaskMaterials;
    private List<Material> particleMaskMaterials;
    private List<Material> transparentMaskMaterials;
    public List<GameObject> transparentMaskGameObjects;
    public List<GameObject> particleAlphaBlendGameObjects;
    private List<Material> particleAlphaBlendMaterials;
    #endregion

    #region Start Methods
    void Start()
    {
        this.particleAlphaBlendMaterials = new List<Material>();
        foreach (var item in this.particleAlphaBlendGameObjects)
        {
            // Reading Renderer.material makes an instance for that renderer, so the shader change
            // affects only this object; each listed object needs a Renderer.
            this.particleAlphaBlendMaterials.Add(item.GetComponent<Renderer>().material);
        }

        this.transparentMaskMaterials = new List<Material>();
        foreach(var item in this.transparentMaskGameObjects)
        {
            this.transparentMaskMaterials.Add(item.GetComponent<Renderer>().material);
        }

        this.uiMaskMaterials = new List<Material>();
        foreach(var item in this.uiMaskGameObjects)
        {
            this.uiMaskMaterials.Add(item.GetComponent<Renderer>().material);
        }

        this.particleMaskMaterials = new List<Material>();
        foreach(var item in this.particleMaskGameObjects)
        {
            this.particleMaskMaterials.Add(item.GetComponent<Renderer>().material);
        }

        foreach (var item in this.particleMaskMaterials)
        {
            // Shader.Find looks a shader up by name and returns null if it is not in the build.
            item.shader = Shader.Find("Particles/Additive Area");
        }
        foreach(var item in this.uiMaskMaterials)
        {
            item.shader = Shader.Find("UI/Unlit/Transparent Area");
        }
        foreach(var item in this.transparentMaskMaterials)
        {
            item.shader = Shader.Find("Unlit/Transparent Cutout Area");
        }
        foreach(var item in this.particleAlphaBlendMaterials)
        {
            item.shader = Shader.Find("Particles/Alpha Blended Area");
        }

        // Casting to RectTransform requires this object to be a UI element; otherwise the call
        // throws.
        Vector3[] worldCorners = new Vector3[4];
        (this.transform as RectTransform).GetWorldCorners(worldCorners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so for an
        // unrotated rect the area is (minX, maxX, minY, maxY); corners (-1, -2) and (3, 4) give
        // (-1, 3, -2, 4).
        Vector4 area = new Vector4(worldCorners[0].x, worldCorners[2].x, worldCorners[0].y, worldCorners[2].y);
        foreach (var item in this.particleAlphaBlendMaterials)
        {
            item.SetVector("_Area", area);
        }
        foreach(var item in this.uiMaskMaterials)
        {
            item.SetVector("_Area", area);
        }
        foreach(var item in this.particleMaskMaterials)
        {
            item.SetVector("_Area", area);
        }
        foreach(var item in this.transparentMaskMaterials)
        {
            item.SetVector("_Area", area);
        }
    }
    #endregion
}
