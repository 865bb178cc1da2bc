/*
 * Provides one lazily created instance per manager type T. When constructed, that instance loads a
 * JSON text asset from Resources under "Config/" and maps it into a list of Y records. Subclasses
 * pass their asset path to the base constructor, so the file is read as soon as Instance is first
 * used.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using ETHotfix;

public class BaseJson<T,Y> where T : new() {

        private static T _instance = default(T);
        //la数据路径
        protected string jsonPathName;
        
        //装载所有json对象到list里面
        private List<Y> jsonList;

        public BaseJson(string path)
        {
                SetPath(path);
                GetListFromJson();
        }

        #region 接口
        public static T Instance
        {
                get
                {
                        // The first access builds T, whose constructor runs the load; later
                        // accesses return that same object.
                        if (_instance == null)
                        {
                                _instance = new T();
                        }
                        return _instance;
                }
        }
        #endregion

        #region 属性
        public void SetPath(string path)
        {
                this.jsonPathName = path;
        }

        public List<Y> JsonList { get => jsonList; set => jsonList = value; }

        #endregion

        #region 读取方法

        protected void GetListFromJson()
        {
                if (string.IsNullOrEmpty(jsonPathName))
                {
                        Debuger.Log("错误！！！BaseJson<T,Y>,jsonPathName为null");
                        return;
                }
                TextAsset text = ResourcesMgr.Load<TextAsset>("Config/" + jsonPathName);
                string jsonStr = text.text;
                            
                // For an empty asset the mapping is skipped and JsonList stays null.
                if (jsonStr.Length > 0)
                {
                        JsonList = JsonMapper.ToObject<List<Y>>(jsonStr);
                }
        }
        #endregion

}
