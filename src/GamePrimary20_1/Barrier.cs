/*
 * Moves one ordinary obstacle left each physics step for Barriers, hands itself back to that
 * manager's pool once it is past the left edge, and ends the level as a loss when the runner
 * touches it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimary20_1{
    public class Barrier : MonoBehaviour,IBarrier
    {
        RectTransform rectTransform;
        Barriers mgr;

        void Awake()
        {
            this.rectTransform=this.transform as RectTransform;
        }

        void Update()
        {
            
        }

        public string Name => this.name;

        public GameObject GameObject => this.gameObject;

        public RectTransform RectTransform => this.transform as RectTransform;

        public void Move(float speed)
        {
            // anchoredPosition is measured from the anchor, so minus half the screen width
            // (integer division) counts as off-screen left. Recycling only queues a removal, so
            // the move below still runs this step.
            if(this.rectTransform.anchoredPosition.x<-Screen.width/2)
            {
                this.mgr.Recyle(this);
            }
            this.rectTransform.anchoredPosition-=new Vector2(speed,0);
        }

        public void SetMgr(Barriers mgr)
        {
            this.mgr =mgr;
            // Pooled objects keep their prefab name, so bubbles named qipao get a random spawn
            // point here.
            if(this.name.Equals("qipao"))
            {
                var index=Random.Range(0,mgr.BornPosition.Count);
                this.rectTransform.anchoredPosition=mgr.BornPosition[index];
            }
            
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            var tu =collision.GetComponent<Tumeimei>();
            if(tu!=null)
            {
                tu.ShuaiDao();
                GamePrimary20_1.Instance.OnLevelFinish(false);
            }

        }
    }
}
