/*
 * Gives the panel a 3 by 2 card grid, rows=3 and culomn=2.
 */
using UnityEngine;
namespace GamePrimaryT16L5
{
    public class QuestionPanelOne:QuestionPanelBase
    {
        protected override void Init()
        {
            Init(3,2);
        }
    }
}
