/*
 * Tags a GameObject with the mask type that MaskArea2 uses to choose its clipping shader.
 */
using UnityEngine;

public class MaskObj : MonoBehaviour
{
    public maskAreaType maskType;
}
