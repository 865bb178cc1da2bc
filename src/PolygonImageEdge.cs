/*
 * Serializable list of float weights for a polygon image's edges, where EdgeCount reports 0
 * instead of failing when the list is null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PolygonImageEdge
{
    [SerializeField]
    List<float> m_Weights;

    public int EdgeCount
    {
        get { return m_Weights == null ? 0 : m_Weights.Count; }
    }

    public List<float> Weights
    {
        get { return m_Weights; }
    }
}
