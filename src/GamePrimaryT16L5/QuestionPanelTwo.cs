/*
 * Gives the panel a 3 by 3 card grid, rows=3 and culomn=3.
 */
namespace GamePrimaryT16L5
{
    public class QuestionPanelTwo:QuestionPanelBase
    {
        protected override void Init()
        {
            Init(3,3);
        }
    }
}
