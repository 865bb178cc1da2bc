/*
 * Moves a finger pointer to UI targets with a half-second DOTween move and shares state with the
 * Lua table of the sibling LuaBehavior: it stores the last chosen target there and calls the
 * table's onapplicationfocus function when the app regains focus.
 */
using System;
using DG.Tweening;
using UnityEngine;
using XLua;

public class SzwwScript : MonoBehaviour
{
   public Transform finger;
   private  LuaTable table;
   private DG.Tweening.Tweener lastTween;
   public void Start()
   {
      finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
       table =base.GetComponent<LuaBehavior>().table; 
   }


   /// <summary>
   /// 防止回退情况
   /// </summary>
   void  OnApplicationFocus(bool focus)
   {
       Debug.Log("OnApplicationFocus "+focus);
       if(focus&&table!=null)
       {
           Action cb =table.Get<Action>("onapplicationfocus");
           cb();
           
       }
   } 
   
   public void FocusFinger(Transform t)
   {
       if(this.table==null)
       {
           this.table =base.GetComponent<LuaBehavior>().table; 
       }
       // Killing the previous tween stops two moves from fighting when targets change quickly.
       if(this.lastTween!=null)
       {
           this.lastTween.Kill();
       }

       // A temporary object under the finger's parent turns t's world position plus a parent-space
       // offset of (30, 70) into the world target, and is destroyed once the tween has read that
       // position.
       Vector3 offset=new Vector3(30.0f,70.0f);
       GameObject g =new GameObject();
       g.transform.parent=finger.transform.parent;
       g.transform.position=t.position;
       g.transform.localPosition+=offset;
       this.lastTween= finger.DOMove(g.transform.position,0.5f ).SetEase(Ease.OutQuad);;
       GameObject.Destroy(g);

       table.Set<string ,Transform>("lastChoice",t);

   }
    
    
}
