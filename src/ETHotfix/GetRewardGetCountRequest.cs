/*
 * Asks for how many of one prize have been handed out, given app version, code and prize name.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
namespace ETHotfix
{
        public class GetRewardGetCountRequest
        {
                public string appVersion;
                public string code;
                public string prize;
        }
}
