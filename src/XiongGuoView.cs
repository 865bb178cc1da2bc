/*
 * Shows or hides a model by setting its local scale to one or zero rather than deactivating it; a
 * null object is ignored.
 */
using UnityEngine;

public class XiongGuoView{

        public static void ShowXiongGuoModel(GameObject xg ,bool isShow)
        {
                if (xg != null)
                {
                        if (isShow)
                        {
                                xg.transform.localScale = Vector3.one;
                        }
                        else
                        {
                                xg.transform.localScale = Vector3.zero;
                        }
                }
        }

}
