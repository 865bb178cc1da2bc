/*
 * Declares the daily task entry and a manager that reads task fields by zero-based position,
 * converting the condition and coin texts to integers.
 */
using System;

namespace ETHotfix
{
    /*每日任务类*/
    [Serializable]
    public class Task
    {
        public string id;
        public string describe;
        public string condition;
        public string coin;
    }

    public class TaskJsonMgr : BaseJson<TaskJsonMgr, Task>
    {
        public TaskJsonMgr() : base(PathUtility.mTaskJson)
        {

        }

        public int GetCount()
        {
           return JsonList.Count;
        }

        public string GetDescribe(int index)
        {
            return JsonList[index].describe;
        }

        public int GetCondition(int index)
        {
            
            // Only positions at or past the end are turned into -1; a conversion failure is logged
            // with the position and then rethrown to the caller.
            if (index >= JsonList.Count)
            {
                return -1;
            }
            int condition = 0;
            try
            {
                 condition =  Convert.ToInt32(JsonList[index].condition);
            }
            catch (Exception e)
            {
                Debuger.Log("Convert.ToInt32(JsonList["+index+"].condition)出错");
                throw;
            }

            return condition;
        }

        public int GetCoin(int index)
        {
            int coin = 0;
            try
            {
                // A non-numeric coin text makes Convert.ToInt32 throw, and the exception reaches
                // the caller unchanged.
                coin = Convert.ToInt32(JsonList[index].coin);

            }
            catch (Exception e)
            {
                throw;
            }

            return coin;
        }

    }
}
