/*
 * A component base class that downloads a JSON text asset through ResourcesMgr's asset bundle
 * coroutine and maps it into a list of Y records. The static Instance is set in Awake to the last
 * component of type T that woke up. The list is filled only when the download callback runs, so
 * JsonList is null until then.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using ETHotfix;

public class BaseJsonRemote<T, Y> : MonoBehaviour where T : MonoBehaviour, new() where Y : new()
{

        private static T instance;

        //la数据路径
        private string jsonPathName;

        //装载所有json对象到list里面
        private List<Y> jsonList;

        #region Unity声明周期
        public static T Instance => instance;

        protected virtual void Awake()
        {
                instance = this as T;
        }

        protected virtual void Start()
        {

        }

        #endregion

        #region 属性
        private string JsonPathName
        {
                get
                {
                        return jsonPathName;
                }
                set
                {
                        jsonPathName = value;
                }
        }

        /// <summary>
        /// Subclasses call this with a bundle asset name to store it and start the download.
        /// </summary>
        protected void DownLoadBaseJsonRemote(string path)
        {
                JsonPathName = path;
                GetListFromJson();
        }

        public List<Y> JsonList { get => jsonList; set => jsonList = value; }
        #endregion

        #region 读取方法
        protected void GetListFromJson()
        {
                if (string.IsNullOrEmpty(jsonPathName))
                {
                        Debuger.Log("错误！！！BaseJsonRemote<T,Y>,jsonPathName为null");
                        return;
                }

                // The coroutine runs on this component, so it stops if the object is disabled or
                // destroyed before the callback fires.
                StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<TextAsset>(jsonPathName, (ta, name) =>
                {
                        JsonList = JsonMapper.ToObject<List<Y>>(ta.text);
                }));
        }
        #endregion

}
