/*
 * Gives the panel a 4 by 3 card grid, rows=4 and culomn=3.
 */
namespace GamePrimaryT16L5
{
    public class QuestionPanelThree:QuestionPanelBase
    {
        protected override void Init()
        {
            Init(4,3);
        }
    }
}
