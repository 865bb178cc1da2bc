/*
 * Groups objects into numbered layers and moves a selection between them, either to the nearest
 * neighbour or to the nearest object lying roughly in an input direction. Init fills layer 1 from
 * a list, selects its first object and sets the current layer and lastCheck, the origin every
 * later search measures from. The search methods need Init to have run first, because currentLayer
 * starts at -1 and no layer exists before it. A successful move replaces lastCheck, so each step
 * starts from the previous result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

/// <summary>
/// Marks the type for calls from Lua through xLua.
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public class ButtonSeacher
{
    /// <summary>
    /// Receives the newly selected object and the object left behind; Init passes null as the
    /// second argument.
    /// </summary>
    public Action<GameObject, GameObject> hightLightTarget;
    public GameObject currentChoiceTarget;
    public List<GameObject> toShowList;
    /// <summary>
    /// Key of the layer that the nearest and directional searches use; stays -1 until
    /// SetDefaultInputObject finds an object in some layer.
    /// </summary>
    private int currentLayer = -1;

    /// <summary>
    /// Layer id mapped to its candidate objects; AddCheckTarget keeps each object at most once per
    /// layer.
    /// </summary>
    private Dictionary<int, List<GameObject>> inputLayerChecks;
    private GameObject lastCheck;

    /// <summary>
    /// objs must hold at least one object because objs[0] becomes the first selection. Duplicates
    /// enter layer 1 once, but toShowList keeps them. Calling Init again discards every earlier
    /// layer.
    /// </summary>
    public void Init(List<GameObject> objs)
    {
        var b = new List<GameObject>();
        b.AddRange(objs.ToArray());
        InitLayerChecks();
        AddCheckTargets(b, 1);
        toShowList = new List<GameObject>();
        toShowList.AddRange(objs.ToArray());
        currentChoiceTarget = objs[0];
        lastCheck = currentChoiceTarget;

        SetDefaultInputObject(currentChoiceTarget);
        if (hightLightTarget != null) hightLightTarget(currentChoiceTarget, null);
    }

    private void InitLayerChecks()
    {
        inputLayerChecks = new Dictionary<int, List<GameObject>>();
    }

    private void AddCheckTargets(List<GameObject> gameObjects, int layer)
    {
        foreach (var g in gameObjects) AddCheckTarget(g, layer);
    }


    private void AddCheckTarget(GameObject gameObject, int layer)
    {
        if (!inputLayerChecks.ContainsKey(layer))
            inputLayerChecks.Add(layer, new List<GameObject>());

        var checks = inputLayerChecks[layer];
        if (!checks.Contains(gameObject))
            inputLayerChecks[layer].Add(gameObject);
    }

    /// <summary>
    /// Only the first layer in key enumeration order that holds the object loses it; an object
    /// found nowhere leaves the map unchanged.
    /// </summary>
    private void RemoveCheckTarget(GameObject gameObject)
    {
        foreach (var v in inputLayerChecks.Keys)
            if (inputLayerChecks[v].Contains(gameObject))
            {
                inputLayerChecks[v].Remove(gameObject);
                break;
            }
    }


    /// <summary>
    /// Sum of absolute components: (3, -4, 0) gives 7, where ChebyshevDistance gives 4.
    /// </summary>
    private float ManhatunDistance(Vector3 dir)
    {
        return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
    }

    private float ChebyshevDistance(Vector3 dir)
    {
        return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
    }

    /// <summary>
    /// Handles only the four exact unit directions: right returns the largest x, left the smallest
    /// x, up the smallest y, down the largest y, and any other vector returns null. The layer must
    /// exist and be non-empty because checks[0] seeds the comparison. On ties the earliest object
    /// wins, since only a strictly larger or smaller value replaces it.
    /// </summary>
    public GameObject GetFarestObject(Vector3 dir, int layerID = 1)
    {
        var checks = inputLayerChecks[layerID];
        if (dir == Vector3.right)
        {
            //右偏离最大的
            var max = checks[0].transform.position.x;
            var maxG = checks[0];
            for (var i = 0; i < checks.Count; i++)
            {
                var temp = checks[i].transform.position.x;
                if (temp > max)
                {
                    max = temp;
                    maxG = checks[i];
                }
            }

            return maxG;
        }

        if (dir == Vector3.left)
        {
            var min = checks[0].transform.position.x;
            var minG = checks[0];
            for (var i = 0; i < checks.Count; i++)
            {
                var temp = checks[i].transform.position.x;
                if (temp < min)
                {
                    min = temp;
                    minG = checks[i];
                }
            }

            return minG;
        }

        if (dir == Vector3.up)
        {
            var min = checks[0].transform.position.y;
            var minG = checks[0];
            for (var i = 0; i < checks.Count; i++)
            {
                var temp = checks[i].transform.position.y;
                if (temp < min)
                {
                    min = temp;
                    minG = checks[i];
                }
            }

            return minG;
        }

        if (dir == Vector3.down)
        {
            var max = checks[0].transform.position.y;
            var maxG = checks[0];
            for (var i = 0; i < checks.Count; i++)
            {
                var temp = checks[i].transform.position.y;
                if (temp > max)
                {
                    max = temp;
                    maxG = checks[i];
                }
            }

            return maxG;
        }

        return null;
    }

    /// <summary>
    /// Measures Manhattan distance from lastCheck, not from the argument. With lastCheck at
    /// (0,0,0), candidates at (2,1,0) and (0,-4,0) score 3 and 4, so the first wins. A layer with a
    /// single object yields null.
    /// </summary>
    public GameObject GetNearestCheckTarget(GameObject gameObject)
    {
        var checks = inputLayerChecks[currentLayer];
        var bestDis = float.MaxValue;
        GameObject bestTarget = null;

        if (checks.Count == 1)
        {
            bestTarget = null;
        }
        else
        {
            foreach (var c in checks)
                if (c != lastCheck)
                {
                    var dir = c.transform.position - lastCheck.transform.position;
                    var dis = ManhatunDistance(dir);
                    if (dis < bestDis)
                    {
                        bestDis = dis;
                        bestTarget = c;
                    }
                }
        }

        return bestTarget;
    }

    /// <summary>
    /// If g is in a layer, the first such layer becomes current and g becomes the origin; otherwise
    /// only currentChoiceTarget changes.
    /// </summary>
    public void SetDefaultInputObject(GameObject g)
    {
        foreach (var i in inputLayerChecks.Keys)
            if (inputLayerChecks[i].Contains(g))
            {
                lastCheck = g;
                currentLayer = i;
                break;
            }

        currentChoiceTarget = g;
    }

    /// <summary>
    /// On success the new target becomes the origin and is highlighted with gameObject as the
    /// previous object. Then gameObject is removed from its layer, so later searches cannot return
    /// it. On null the selection is cleared and lastCheck is kept.
    /// </summary>
    public GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
    {
        currentChoiceTarget = GetNearestCheckTarget(gameObject);
        if (currentChoiceTarget != null)
        {
            lastCheck = currentChoiceTarget;
            if (hightLightTarget != null) hightLightTarget(lastCheck, gameObject);
            RemoveCheckTarget(gameObject);
        }

        return currentChoiceTarget;
    }


    /// <summary>
    /// Always searches layer 1 and compares squared distances, which rank candidates the same way
    /// as true distances; an empty layer gives null.
    /// </summary>
    public GameObject GetNearestInputObject(GameObject center)
    {
        var centerPos = center.transform.position;
        var nearestDis = float.MaxValue;
        GameObject target = null;
        var checks = inputLayerChecks[1];
        foreach (var g in checks)
        {
            var dis = Vector3.SqrMagnitude(centerPos - g.transform.position);
            if (dis < nearestDis)
            {
                nearestDis = dis;
                target = g;
            }
        }

        return target;
    }

    /// <summary>
    /// A candidate qualifies when its normalized offset from lastCheck has a dot product with the
    /// input above cos(angle), meaning it lies within angle degrees of the input; the closest one
    /// that qualifies is kept. A found target becomes lastCheck, but currentChoiceTarget is not
    /// updated.
    /// </summary>
    public GameObject GetNextInputObject(Vector3 inputDirection, float angle = 30f)
    {
        inputDirection = Vector3.Normalize(inputDirection);
        var checks = inputLayerChecks[currentLayer];
        var cosAngle = Mathf.Cos(angle * Mathf.Deg2Rad);
        var nearestDis = float.MaxValue;
        GameObject target = null;

        foreach (var g in checks)
        {
            if (g != lastCheck)
            {
                var dir = g.transform.position - lastCheck.transform.position;
                var dirNorm = Vector3.Normalize(dir);
                var dot = Vector3.Dot(dirNorm, inputDirection);
                // At the default 30 degrees the threshold is about 0.866, so a candidate 45
                // degrees off the input (dot about 0.707) is rejected on this pass.
                if (dot > cosAngle)
                {
                    //位于输入方向正负angle角内
                    var dis = Vector3.SqrMagnitude(dir);
                    if (dis < nearestDis)
                    {
                        nearestDis = dis;
                        target = g;
                    }
                }
            }
        }

        if (target != null)
        {
            lastCheck = target;
            return lastCheck;
        }

        // When the layer holds only the origin there is nothing to move to, so the cone is not
        // widened.
        if (checks.Count == 1)
        {
            return lastCheck;
        }

        //只要还没超过360度，就继续找
        if (angle <= 360)
            return GetNextInputObject(inputDirection, angle + 15f);
        // Reached after the cone has grown past 360. From 30, the retries try 45, 60 and so on up
        // to 375, and at 180 any candidate not exactly opposite the input passes.
        return lastCheck;
    }
}
