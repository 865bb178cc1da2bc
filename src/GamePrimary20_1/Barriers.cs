/*
 * Spawns, scrolls and pools the obstacles of one timed run. Init resets the counters and recycles
 * everything alive, and Play starts the clock. Each FixedUpdate moves every alive IBarrier by a
 * fixed speed and spawns a prefab every bornInterval seconds. In the last second it spawns the
 * prefab at index 3 once. New reuses a recycled object of the same name before it makes a new
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimary20_1
{
    public class Barriers : MonoBehaviour
    {
        public float Duration=20;
        private float bornInterval=2;
        private float bornKeyCount=4;
        public float currentTimer=0;
        public List<Vector2> BornPosition;
        public List<GameObject> Borns;
        Dictionary<string,List<IBarrier>> recylePool;
        List<IBarrier> alivePool;
        List<IBarrier> removePool;
        float bornTimer;

        float currentBornKeyCount;
        float currentBornCount;
        bool isMove=false;
        bool isHongqi;
        float speed=0;
        // Start is called before the first frame update
        void Start()
        {
            recylePool=new Dictionary<string, List<IBarrier>>();
            alivePool=new List<IBarrier>();
            removePool=new List<IBarrier>();
        }

        void FixedUpdate()
        {
            // Removals are applied here because Recyle is called from Move inside the alivePool
            // loop below, and removing from a List during foreach would throw.
            foreach (var item in removePool)
            {
                alivePool.Remove(item);
            }
            removePool.Clear();
            if(!isMove)
            {
                return;
            }
            bornTimer+=Time.deltaTime;
            currentTimer+=Time.deltaTime;
            if(currentTimer>=this.Duration)
            {
                this.isMove=false;
            }
            foreach (var item in alivePool)
            {
                item.Move(speed);
            }

            if(isHongqi)
            {
                return;
            }
            // With Duration 25 this fires on the first step past 24 seconds. isHongqi then blocks
            // this branch and all later spawning for the rest of the run.
            if(Duration-currentTimer<1)
            {
                currentBornKeyCount=0;
                currentBornCount=0;
                this.New(3);
                isHongqi=true;
            }
            if(bornTimer>=bornInterval&&Duration-currentTimer>5)
            {
                // Integer Random.Range excludes its upper bound, so the last prefab in Borns is
                // never drawn here.
                var index=Random.Range(0,Borns.Count-1);
                // Forces index 2 once more than three spawns have passed since the last forced
                // one, until the cap is reached. For example, draws 0,1,0,1 leave currentBornCount
                // at 4, so a non-2 draw on the fifth spawn becomes 2. A drawn 2 counts toward the
                // cap but does not reset currentBornCount, and a 2 drawn past the cap becomes 0.
                if(index!=2&&currentBornCount>3&&currentBornKeyCount<bornKeyCount)
                {
                    currentBornCount=0;
                    currentBornKeyCount++;
                    index=2;
                }
                else if(index==2&&currentBornKeyCount<bornKeyCount)
                {
                    currentBornKeyCount++;
                }
                else if(index==2&&currentBornKeyCount>=bornKeyCount)
                {
                    index=0;
                }
                this.New(index);
                bornTimer = 0;
                currentBornCount++;
            }

        }

        public void New(int index)
        {
            if(index>=0)
            {
                var prefab=Borns[index];
                bool isNew=true;
                if(recylePool.ContainsKey(prefab.name)&&recylePool[prefab.name].Count>0)
                {
                    isNew=false;
                    var barrier =recylePool[prefab.name][0];
                    recylePool[prefab.name].RemoveAt(0);
                    barrier.GameObject.SetActive(true);
                    barrier.RectTransform.anchoredPosition=prefab.GetComponent<RectTransform>().anchoredPosition;
                    barrier.SetMgr(this);
                    alivePool.Add(barrier);
                }

                if(isNew)
                {
                    var barrier = GameObject.Instantiate(prefab,transform).GetComponent<IBarrier>();
                    // Instantiate appends (Clone) to the name, and restoring the prefab name keeps
                    // Name equal to the recycle-pool key.
                    barrier.GameObject.name=prefab.name;
                    barrier.GameObject.SetActive(true);
                    barrier.SetMgr(this);
                    alivePool.Add(barrier);
                }
            }
        }

        public void Recyle(IBarrier barrier)
        {
            if(recylePool.ContainsKey(barrier.Name))
            {
                recylePool[barrier.Name].Add(barrier);
            }
            else
            {
                recylePool.Add(barrier.Name,new List<IBarrier>{barrier});
            }
            barrier.GameObject.SetActive(false);
            removePool.Add(barrier);
        }

        public void Clear()
        {
            foreach (var item in alivePool)
            {
                Recyle(item);
            }
        }

        public void Init(float speed,float duration)
        {
            currentBornKeyCount=0;
            currentBornCount=0;
            isMove=false;
            isHongqi=false;
            this.speed=speed;
            Duration = duration;
            currentTimer=0;
            this.Clear();
        }

        public void Play()
        {
            this.isMove=true;
        }

        public void Stop()
        {
            isMove=false;
        }
    }
}
