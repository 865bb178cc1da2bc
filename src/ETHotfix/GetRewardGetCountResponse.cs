/*
 * Reply with a status code, text and the handed-out count of one prize.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
namespace ETHotfix
{
        public class GetRewardGetCountResponse
        {
                public int code;
                public string text;
                public int count;
        }
}
