/*
 * A panel with no behaviour of its own: its constructor and Update are empty, and each lifecycle
 * override only calls the BasePanel implementation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ETHotfix
{
    public class InitPanel : BasePanel
    {

        public InitPanel()
        {

        }
        

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
        }


        public override void OnResume()
        {
            base.OnResume();
        }


        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnExit()
        {
            base.OnExit();
        }
        void Update()
        {

        }

    }
}
