/*
 * Clips objects to the screen rectangle of this RectTransform, like MaskArea, but takes them from
 * MaskObj components instead of four hand-filled lists. Start sorts each MaskObj into a list by
 * its maskType. It then swaps each object's Renderer material to the matching area shader. Finally
 * it writes the rectangle into _Area. All of this runs once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaskArea2 : MonoBehaviour
{
    #region Public Vars
    /// <summary>
    /// Filled in the inspector; it is the only input, and the private lists below are rebuilt from
    /// it in Start.
    /// </summary>
    public List<MaskObj> maskObjs;
    private List<GameObject> uiMaskGameObjects;
    private List<GameObject> particleMaskGameObjects;
    private List<Material> uiMaskMaterials;
    private List<Material> particleMaskMaterials;
    private List<Material> transparentMaskMaterials;
    private List<GameObject> transparentMaskGameObjects;
    private List<GameObject> particleAlphaBlendGameObjects;
    private List<Material> particleAlphaBlendMaterials;
    #endregion

    #region Start Methods
    void Start()
    {
        this.uiMaskGameObjects = new List<GameObject>();
        this.particleMaskGameObjects = new List<GameObject>();
        this.transparentMaskGameObjects = new List<GameObject>();
        this.particleAlphaBlendGameObjects = new List<GameObject>();
        // An item whose maskType matches none of the four branches is skipped and keeps its
        // material unchanged.
        foreach(var item in this.maskObjs)
        {
            if(item.maskType == maskAreaType.particleAdditive)
            {
                this.particleMaskGameObjects.Add(item.gameObject);
            }
            else if(item.maskType == maskAreaType.particleBlendAlpha)
            {
                this.particleAlphaBlendGameObjects.Add(item.gameObject);
            }
            else if(item.maskType == maskAreaType.transparent)
            {
                this.transparentMaskGameObjects.Add(item.gameObject);
            }
            else if(item.maskType == maskAreaType.uiMask)
            {
                this.uiMaskGameObjects.Add(item.gameObject);
            }
        }

        this.particleAlphaBlendMaterials = new List<Material>();
        foreach (var item in this.particleAlphaBlendGameObjects)
        {
            // Renderer.material gives this renderer its own material instance, so later shader and
            // _Area changes stay local to the object; each MaskObj needs a Renderer.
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
            // Shader.Find returns null for a name that is not included in the build.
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

        // This object must carry a RectTransform or the call throws.
        Vector3[] worldCorners = new Vector3[4];
        (this.transform as RectTransform).GetWorldCorners(worldCorners);
        // Corners 0 and 2 are bottom-left and top-right, giving (minX, maxX, minY, maxY) for an
        // unrotated rect; corners (0, 0) and (5, 3) give (0, 5, 0, 3).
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
