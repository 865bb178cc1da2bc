/*
 * Shows oxygen and energy as rows of Image segments found under fixed child paths, hiding one
 * segment at a time from the first index onward. Oxygen drains on a timer advanced from the
 * level's FixedUpdate, and damage removes energy segments in proportion to the hit. When either
 * bar empties, the level is told through OxygenOver.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;

namespace GamePrimaryT23L2
{
    //UI控制
    public class UICtrl : MonoBehaviourEx
    {
        private float oxygenTime, energyNumber;
        private Text levelNumber;

        //氧气UI组件
        private Image[] oxygen;
        private string oxPath = "yangqi/hou/zhi";
        private int currentOxygen;
        //每秒减少氧气
        private float reduceOneTime;
        private float reduceTimer;

        //人物血量UI组件
        private Image[] energy;
        private string enPath = "shengming/hou/zhi";
        private int currentEnegy;

        private void Awake()
        {
            oxygen = base.transform.Find(oxPath).GetComponentsInChildren<Image>();
            energy = base.transform.Find(enPath).GetComponentsInChildren<Image>();
        }

        public void Init(int o, int e)
        {
            // Every segment is shown again and both counts reset to the full image counts, so each
            // call refills both bars.
            this.currentOxygen = oxygen.Length;
            for (int i = 0; i < oxygen.Length; i++)
            {
                oxygen[i].enabled = true;
            }

            this.currentEnegy = energy.Length;
            for (int i = 0; i < energy.Length; i++)
            {
                energy[i].enabled = true;
            }
            this.oxygenTime = o;
            this.energyNumber = e;
            // Seconds per oxygen segment; for example, an oxygenTime of 60 over 10 segments
            // removes one segment every 6 seconds.
            this.reduceOneTime = this.oxygenTime / this.currentOxygen;
        }

        /// <summary>
        /// 减少氧气
        /// </summary>
        private bool ReduceOxygen()
        {
            if (this.currentOxygen == 0)
            {
                return true;
            }
            // Segments are hidden from index 0 upward; with 10 segments and 7 left, index 3 is
            // hidden.
            int index = oxygen.Length - this.currentOxygen;
            oxygen[index].enabled = false;
            this.currentOxygen--;
            // The warning clip plays on every drain once fewer than 5 segments remain.
            if(this.currentOxygen < 5)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T23L2JiangBao", false, 1f);
            }
            if (this.currentOxygen == 0)
            {
                return true;
            }
            return false;
        }

        private bool ReduceOxygen(int number)
        {
            bool isDead = false;
            for (int i = 0; i < number; i++)
            {
                isDead = ReduceOxygen();
            }
            return isDead;
        }

        //减少血量
        private bool ReduceEnergy()
        {
            if (this.currentEnegy == 0)
            {
                return true;
            }
            int index = energy.Length - this.currentEnegy;
            energy[index].enabled = false;
            this.currentEnegy--;
            if (this.currentEnegy == 0)
            {
                return true;
            }
            return false;
        }

        private bool ReduceEnergy(int number)
        {
            bool isDead = false;
            for(int i = 0; i < number; i++)
            {
                // Only the last call's result is returned, and once the bar is empty every further
                // call also returns true.
                isDead = ReduceEnergy();
            }
            return isDead;
        }

        /// <summary>
        /// 减伤
        /// </summary>
        /// <param name="reduceHp"></param>
        public void Damage(int reduceHp)
        {
            // Damage converts to whole segments, rounding down. With energyNumber 50 and 10
            // segments, a hit of 12 gives 2.4 and removes 2 segments; a hit below 5 removes none.
            int num = Mathf.FloorToInt((reduceHp / energyNumber) * energy.Length);
            bool isDead = ReduceEnergy(num);
            if (isDead)
            {
                GamePrimaryT23L2.Instance.OxygenOver();
            }
        }

        public void UpdateRecudeOxygen()
        {
            this.reduceTimer += Time.fixedDeltaTime;
            if (reduceTimer >= this.reduceOneTime)
            {
                // The timer resets to zero rather than subtracting the interval, so any overshoot
                // past the interval is dropped.
                reduceTimer = 0f;
                bool isDead = ReduceOxygen();
                if (isDead)
                {
                    GamePrimaryT23L2.Instance.OxygenOver();
                }
            }
        }
    }
}
