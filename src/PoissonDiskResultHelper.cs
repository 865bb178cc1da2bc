/*
 * Fills a parent with objects at Poisson-disk sample points. It keeps samples whose y lies between
 * 10 and 710 and whose offset radius lies between 160 and 680. The target goes at the first kept
 * point and the decoy prefab at the rest. Each object is turned so its up axis faces a random aim
 * point, and the first object's aim offset goes into GamePrimaryT30L4.centerPos. SetPrefab,
 * SetTarget and SetPrefabParent must be called before Generate.
 */
using UnityEngine;
using System.Collections.Generic;
using ETHotfix;

public class PoissonDiskResultHelper {
    private GameObject prefab;
    private GameObject target;

    public int sampleCount;
    public List<Vector2> result;

    private Transform prefabParent;

    private bool isTarget;

    public PoissonDiskGenerator PoissonDiskGenerator;

    public float minDistance = 70;
    public int CandidateCount = 30;
    public float sampleRange = 1280;

    /// <summary>
    /// Generate returns this same list, not a copy, so the next Generate clears the list a caller
    /// holds.
    /// </summary>
    private List<GameObject> objs = new List<GameObject> ();

    public PoissonDiskResultHelper () {
        this.PoissonDiskGenerator = new PoissonDiskGenerator ();
    }

    public List<GameObject> Generate () {
        isTarget = false;
        objs.Clear ();
        // Settings are copied into the generator on every call, so changes to the public fields
        // apply to the next Generate.
        this.PoissonDiskGenerator.minDist = (minDistance);
        this.PoissonDiskGenerator.k = (CandidateCount);
        this.PoissonDiskGenerator.sampleRange = (sampleRange);
        result = this.PoissonDiskGenerator.Generate ();
        sampleCount = this.PoissonDiskGenerator.sampleCount;

        int randomIndex = 0;
        float centerAngle = 0;
        for (int i = 0; i < sampleCount; i++) {
            if(result[i].y > 10){
                if(result[i].y < 710){
                    // The radius is taken on a vector of y plus the parent's y, then x plus the
                    // parent's x, in that order.
                    if(Vector2.Distance(new Vector2(result[i].y + prefabParent.localPosition.y,result[i].x + prefabParent.localPosition.x),Vector2.zero) > 160){
                        if (Vector2.Distance (new Vector2 (result[i].y + prefabParent.localPosition.y, result[i].x + prefabParent.localPosition.x), Vector2.zero) < 680) {
                            GameObject go = null;
                            if (isTarget) {
                                go = Object.Instantiate (prefab, prefabParent);
                            } else {
                                isTarget = true;
                                go = Object.Instantiate (target, prefabParent);
                            }
                            go.transform.localPosition = new Vector3 (result[i].x, result[i].y, 0);
                            randomIndex = Random.Range (0, 100);
                            // The aim point is (r, r) with r from 0 to 99, minus the parent's
                            // local position.
                            centerAngle = Angle_360 (go.transform.localPosition, new Vector3 (randomIndex, randomIndex, 0) - prefabParent.localPosition);
                            // Subtracting 90 points the object's up axis, rather than its right
                            // axis, in the direction Angle_360 returns.
                            go.transform.localEulerAngles = new Vector3 (0, 0, centerAngle - 90);
                            go.transform.localScale = Vector3.one;
                            // Only the first kept object, the target, sets centerPos.
                            if (objs.Count == 0) {
                                GamePrimaryT30L4.centerPos = randomIndex;
                            }
                            objs.Add(go);
                        }
                    }
                }
            }
        }
        return objs;
    }

    public void SetPrefab (GameObject prefab) {
        this.prefab = prefab;
    }

    public void SetTarget (GameObject target) {
        this.target = target;
    }

    public void SetPrefabParent (Transform parent) {
        prefabParent = parent;
    }

    /// <summary>  
    ///   求两点间的角度  
    /// </summary>  
    /// <param name="from">从这个点</param>  
    /// <param name="to">到这个点</param>  
    public float Angle_360 (Vector3 from, Vector3 to) {
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        float dis = Mathf.Sqrt (Mathf.Pow (dx, 2) + Mathf.Pow (dy, 2));
        float cos = dx / dis;
        float curAngle = Mathf.Acos (cos);
        // Converts radians to degrees in the range 0 to 180, and the sign of dy then extends the
        // result to -180 to 180. Example: from (0,0) to (0,-5), acos(0) gives 90, which is negated
        // to -90.
        float angle = 180 / (Mathf.PI / curAngle);

        if (dy < 0) {
            angle = -angle;
        } else if ((dy == 0) && (dx < 0)) {
            angle = 180;
        }
        return angle;
    }
}
