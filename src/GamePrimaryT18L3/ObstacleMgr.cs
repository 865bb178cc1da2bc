/*
 * Spawns and clears the level's obstacle copies through a static Instance. Cell markers in
 * ObstanclePos form a grid read row by row, four per row. GetObstacle picks a random prefab for a
 * cell, places the copy there and parents it under that row's anqiParent entry. PlayObstacle
 * records the copy in ShowEffect and starts its animation. DestoryEffect removes every recorded
 * copy.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimaryT18L3
{
    public class ObstacleMgr : MonoBehaviour
    {
        public static ObstacleMgr Instance;

        public List<Obstacle> obstacles;

        public Transform[] anqiParent;

        public GameObject[] ObstanclePos;

        List<GameObject> ShowEffect = new List<GameObject>();

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
            obstacles = null;
            anqiParent = null;
            ObstanclePos = null;
        }

        /// <summary>
        /// Row-major with four columns: cell (2, 3) maps to 3*4 + 2 = 14. x must stay within 0 to
        /// 3, or the index lands on a cell in another row.
        /// </summary>
        public GameObject GetPosObj(int x, int y)
        {
            int index = (y * 4) + x;
            return ObstanclePos[index];
        }

        public void PlayObstacle(Vector2Int v)
        {
            int x = v.x;
            int y = v.y;
            var obstacle = GetObstacle(x, y);
            ShowEffect.Add(obstacle);
            // Every obstacle prefab must carry an Obstacle component, or this call yields null.
            ShowObstacle(obstacle.GetComponent<Obstacle>(), x, y);
        }

        public void DestoryEffect()
        {
            foreach (var item in ShowEffect)
            {
                // Each copy is destroyed 0.2 s later. The list is cleared right away so the next
                // round starts empty.
                Destroy(item, 0.2f);
            }
            ShowEffect.Clear();
        }

        private void ShowObstacle(Obstacle obs, int x, int y)
        {
            // Copies keep their prefab's name, so this name check works on them. The cilun kind is
            // given its column's row-0 marker.
            if(obs.name.Equals("cilun"))
            {
                var go = GetPosObj(x, 0);
                obs. PlaySpineCilun(go);
                
            }
            else
            {
                obs.PlaySpine(obs.name);
            }
        }


        public GameObject GetObstacle(int x, int y)
        {
            GameObject go = GetPosObj(x, y);
            // The cells (0, 2) and (3, 2) have eight equally likely outcomes. Indexes 0 to 3 pick
            // one of the first four prefabs. Indexes 4 to 7 spawn obstacles[4] on the left or
            // obstacles[5] on the right, which gives each a one-in-two chance.
            if (x == 0 && y == 2)
            {
                int index = Random.Range(0, 8);
                if (index < 4)
                {
                    GameObject obj = obstacles[index].gameObject;
                    return InstanceObs(obj, x, y);

                }
                else
                {
                    var v = InstanceLiuxingchui(obstacles[4].gameObject);
                    v.SetActive(true);
                    return v;
                }
            }
            else if (x == 3 && y == 2)
            {
                int index = Random.Range(0, 8);
                if (index < 4)
                {
                    GameObject obj = obstacles[index].gameObject;
                    return InstanceObs(obj, x, y);
                }
                else
                {
                    var v = InstanceLiuxingchui(obstacles[5].gameObject);
                    return v;

                }
            }
            else
            {
                // Every other cell picks evenly among the first four prefabs. The integer overload
                // of Random.Range excludes its upper bound.
                int index = Random.Range(0, 4);
                GameObject obj = obstacles[index].gameObject;
                return InstanceObs(obj, x, y);
            }

        }

        /// <summary>
        /// The copy takes its cell's position and scale and goes under anqiParent[y], so anqiParent
        /// needs an entry for every row used.
        /// </summary>
        private GameObject InstanceObs(GameObject go, int x, int y)
        {
            GameObject obj = Instantiate(go);
            obj.transform.SetParent(anqiParent[y]);
            obj.name = go.name;
            var posObj = GetPosObj(x, y);
            obj.transform.position = posObj.transform.position;
            obj.transform.localScale = posObj.transform.localScale;
            obj.SetActive(true);
            return obj;
        }

        /// <summary>
        /// Unlike InstanceObs, the copy keeps the prefab's own position and scale and is always
        /// parented under anqiParent[2].
        /// </summary>
        private GameObject InstanceLiuxingchui(GameObject go)
        {
            GameObject obj = Instantiate(go);
            obj.transform.SetParent(anqiParent[2]);
            obj.transform.position = go.transform.position;
            obj.transform.localScale = go.transform.localScale;
            obj.name = go.name;
            obj.SetActive(true);
            return obj;
        }
    }
}
