/*
 * A keyboard-driven panel with two objects: the arrow keys move a cursor between them, and a
 * confirm hands the chosen object to a Lua function rather than to C# payment code. Start
 * registers both objects in layer 1 of a layer table. Each arrow press runs the cone search from
 * lastCheck, and HightLightTarget then toggles the two objects, snaps currentCursor onto the
 * chosen one and starts its animation. The isFocus flag, set on enter and resume and cleared on
 * pause, exit and close, decides whether Update reads keys at all. [LuaCallCSharp] marks the class
 * for XLua so that Lua scripts can call into it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using XLua;

namespace ETHotfix
{   [LuaCallCSharp]
    public class OrderNeimengguLormeroPanel : BasePanel
    {
        //打开localplayer支付
        public GameObject buttonBuy;
        public GameObject buttonCancel;
        /// <summary>
        /// HightLightTarget moves this onto each newly highlighted object. It needs an Animator on
        /// itself or on a child.
        /// </summary>
        public GameObject currentCursor;
        /// <summary>
        /// Added to the cursor's localPosition, so it is expressed in the space of the cursor's
        /// parent.
        /// </summary>
        public Vector3 offset;
        private List<GameObject> toShowList;

        /// <summary>
        /// This is what confirm passes to Lua. On the arrow path it always equals lastCheck.
        /// </summary>
        private GameObject currentChoiceTarget;
        //用于InputCheck的参数与存储方式,Key是层次,从1开始标记都可以被check到
        private Dictionary<int, List<GameObject>> inputLayerChecks;
        /// <summary>
        /// This is the origin of the next cone search. It changes only when a search finds an
        /// object.
        /// </summary>
        private GameObject lastCheck;
        private bool isFocus = true;
        /// <summary>
        /// Stays -1 until SetDefaultInputObject finds buttonBuy in layer 1. A search run before
        /// that would throw KeyNotFoundException.
        /// </summary>
        private int currentLayer = -1;


        #region UIBase
        protected override void Start()
        {
            base.Start();
            // Must come before AddCheckTargets, which writes into the table.
            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { buttonBuy, buttonCancel }, 1);

            toShowList = new List<GameObject>(){buttonBuy,buttonCancel};

            currentChoiceTarget = buttonBuy;
            lastCheck = buttonBuy;
            // Sets currentLayer to 1 and lastCheck to buttonBuy, so the first arrow press has a
            // starting point.
            SetDefaultInputObject(currentChoiceTarget);
            HightLightTarget(currentChoiceTarget);
            // Focus is forced on here as well as in OnEnter and OnResume.
            isFocus = true;
        }

        public void Update()
        {   

            if (!isFocus)
            {
                return;
            }
            Vector3 inputDirection = Vector3.zero;

            // Only one arrow is read per frame, on key release, in the order right, left, up,
            // down.
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                inputDirection += Vector3.right;
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                inputDirection += Vector3.left;
            }
            else if(Input.GetKeyUp(KeyCode.UpArrow))
            {
                inputDirection += Vector3.up;
            }
            else if(Input.GetKeyUp(KeyCode.DownArrow))
            {
                inputDirection += Vector3.down;
            }

            if (inputDirection != Vector3.zero)
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Returns lastCheck unchanged when no other object passes the cone test; the
                // cursor is then placed again on the same object.
                currentChoiceTarget = GetNextInputObject(inputDirection);
                HightLightTarget(currentChoiceTarget);
            }

            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {   
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                OnChoice();
            }
            // Esc closes the panel without running the Lua handler.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                isFocus = false;
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }

        public void OnChoice()
        {
            // Every selection except buttonCancel runs the Lua handler.
            if (currentChoiceTarget != buttonCancel)//buttonBuy
            {
                // The flag is set before the Lua call runs.
                DataMgr.isOrderPnl = true;
                Debug.Log("start run");
                // Fetches the function stored under the key onclick in this object's LuaBehavior
                // table on every confirm. If the component is missing, GetComponent returns null
                // and this line throws.
                Action<GameObject> func =  GetComponent<LuaBehavior>().table.Get<Action<GameObject>>(@"onclick");
                // The Lua side receives the selected object itself, not a fixed button.
                func(currentChoiceTarget);
                Debug.Log("end run");
            }
           
            // Focus is cleared before the pop, so no later frame handles keys here.
            isFocus = false;
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }

        public override void OnEnter(params object[] prams)
        {
            isFocus = true;
            base.OnEnter(prams);
        }

        public override void OnResume()
        {   
            isFocus = true;
            base.OnResume();
        }

        public override void OnPause()
        {   
            isFocus = false;
            base.OnPause();
        }

        public override void OnExit()
        {
            isFocus = false;
            base.OnExit();
        }
        #endregion
        #region Logic
        /// <summary>
        /// Any argument other than buttonBuy counts as cancel.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            currentChoiceTarget = defaultTarget;
            if (currentChoiceTarget == buttonBuy)
            {   
                buttonBuy.SetActive(true);
                buttonCancel.SetActive(false);
            }
            else
            {   
                buttonBuy.SetActive(false);
                buttonCancel.SetActive(true);
            }
            // The cursor goes first to the target's world position, then offset shifts it in local
            // space. Reversing these two steps would overwrite the offset.
            currentCursor.transform.position = currentChoiceTarget.transform.position;
            currentCursor.transform.localPosition += offset;
            // Sets the isPlay flag on the first Animator found on the cursor or its children,
            // every time a target is highlighted.
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }
        #endregion

        #region 基本诉求：根据角度找物体
        // 根据每一层将要检查的目标对象记录
        private void InitLayerChecks()
        {
            // Start calls this once; calling it again would drop all registered targets.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        //将物体加入到指定layer的CheckTargets里
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var item in gameObjects)
            {
                AddCheckTarget(item, layer);
            }
        }

        /// <summary>
        /// Creates a layer's list lazily and skips an object the layer already holds. The same
        /// object can still be registered in several layers.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> temp_check = inputLayerChecks[layer];
            if (!temp_check.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes only the first copy found, in dictionary enumeration order; copies in other
        /// layers remain.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (var item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(gameObject))
                {
                    inputLayerChecks[item].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// Sums the absolute components, so (3,-4,0) gives 7.
        /// </summary>
        private float ManhatunDistance(Vector3 dir)
        {
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// Takes the largest absolute component, so (3,-4,0) gives 4.
        /// </summary>
        private float ChebyshevDistance(Vector3 dir)
        {
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// Right and left take the largest and smallest x; up and down take the smallest and
        /// largest y. The earlier entry wins ties. Other directions return null, a missing layer
        /// throws KeyNotFoundException, and an empty layer throws on objs[0].
        /// </summary>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            var objs = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float maxDist = objs[0].transform.position.x;
                GameObject result = objs[0];
                for (int i = 0; i < objs.Count; i++)
                {
                    float currentTmp = objs[i].transform.position.x;
                    if (currentTmp > maxDist)
                    {
                        maxDist = currentTmp;
                        result = objs[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.left)
            {
                float minDist = objs[0].transform.position.x;
                GameObject result = objs[0];
                for (int i = 0; i < objs.Count; i++)
                {
                    float currentTmp = objs[i].transform.position.x;
                    if (currentTmp < minDist)
                    {
                        minDist = currentTmp;
                        result = objs[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.up)
            {
                float minDist = objs[0].transform.position.y;
                GameObject result = objs[0];
                for (int i = 0; i < objs.Count; i++)
                {
                    float currentTmp = objs[i].transform.position.y;
                    if (currentTmp < minDist)
                    {
                        minDist = currentTmp;
                        result = objs[i];
                    }
                }
                return result;
            }
            else if (dir == Vector3.down)
            {
                float maxDist = objs[0].transform.position.y;
                GameObject result = objs[0];
                for (int i = 0; i < objs.Count; i++)
                {
                    float currentTmp = objs[i].transform.position.y;
                    if (currentTmp > maxDist)
                    {
                        maxDist = currentTmp;
                        result = objs[i];
                    }
                }
                return result;
            }
            else
            {
                return null;
            }
        }

        // 找到同一层下与上次选中物体最近的另一个Target
        // 如果只有一个Target,就返回null
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Distances are taken from lastCheck, which is itself skipped. For example, (3,1,0)
            // scores 3 and (2,2,0) scores 2, so the second wins. An empty layer also returns null.
            var check_objs = inputLayerChecks[currentLayer];
            var minDist = float.MaxValue;
            GameObject result = null;
            if (check_objs.Count == 1)
            {   //只有一个物体,肯定没有nearest
                result = null;
            }
            else
            {
                foreach (var item in check_objs)
                {
                    if (item != lastCheck)
                    {
                        var tempDir = item.transform.position - lastCheck.transform.position;
                        var tempDist = ChebyshevDistance(tempDir);

                        if (tempDist < minDist)
                        {
                            minDist = tempDist;
                            result = item;
                        }
                    }
                }

            }
            return result;
        }

        //设置默认输入物体
        private void SetDefaultInputObject(GameObject g)
        {
            // Takes the first layer holding g. If g is not registered, only currentChoiceTarget
            // changes.
            foreach (var item in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[item].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = item;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// On success, it selects and highlights the nearest object and drops the argument from the
        /// table. On failure, currentChoiceTarget becomes null.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;

                HightLightTarget(lastCheck);

                RemoveCheckTarget(gameObject);
            }

            return currentChoiceTarget;
        }

        /// <summary>
        /// Compares squared distances, which give the same order as true distances. center wins at
        /// 0 if it is registered in layer 1.
        /// </summary>
        private GameObject GetNearestInputObject(GameObject center)
        {
            Vector3 centerPos = center.transform.position;
            var minDist = float.MaxValue;
            GameObject result = null;

            var singleHandInputOBjs = inputLayerChecks[1]; // 取第1层input对象, 用于上下左右确认

            foreach (var item in singleHandInputOBjs)
            {
                float temp = Vector3.SqrMagnitude(centerPos - item.transform.position);
                if (temp < minDist)
                {
                    minDist = temp;
                    result = item;
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the objects within angle degrees of the input as seen from lastCheck, and picks
        /// the nearest by squared distance. For example, right with offset (2,1,0) gives a dot of
        /// 0.894, which exceeds cos 30° ≈ 0.866.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection, float angle = 30f)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            var curLayerCheckList = inputLayerChecks[currentLayer];

            float MagicAngleConvertedTOCos = Mathf.Cos(angle * Mathf.Deg2Rad);

            float minDistSq = float.MaxValue;
            GameObject magicGameObject = null;

            foreach (var item in curLayerCheckList)
            {
                // A target at lastCheck's position normalizes to zero and passes only once the
                // angle exceeds 90°.
                if (item != lastCheck)
                {
                    Vector3 dirFromInputToCheck = item.transform.position - lastCheck.transform.position;
                    Vector3 normalDirFromInputToCheck = Vector3.Normalize(dirFromInputToCheck);

                    float cosAngle = Vector3.Dot(normalDirFromInputToCheck, inputDirection);
                    if (cosAngle > MagicAngleConvertedTOCos)
                    {
                        float currentDistSq = Vector3.SqrMagnitude(dirFromInputToCheck);
                        if (currentDistSq < minDistSq)
                        {
                            minDistSq = currentDistSq;
                            magicGameObject = item;
                        }
                    }
                }
            }

            if(magicGameObject != null)
            {
                lastCheck = magicGameObject;
                return lastCheck;
            }
            else //没有找到,继续找更大角度的物体
            {
                // A single object in the layer must be lastCheck itself, so widening the cone is
                // pointless.
                if(curLayerCheckList.Count == 1)
                {
                    return lastCheck;
                }
                else if (angle <= 360f)
                {
                    // Widens the cone by 15° per call. Because the cosine rises again past 180°,
                    // an exactly opposite target never passes, and the search runs up to 375° and
                    // then keeps lastCheck.
                    return GetNextInputObject(inputDirection,angle + 15f);
                }
                else
                {
                    return lastCheck;
                }
            }
        }
        #endregion
    }
}
