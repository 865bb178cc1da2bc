/*
 * Renders cam into an offscreen RenderTexture of width by height and reads it into a Texture2D.
 * The image is then written as PNG to a tick-stamped file under persistentDataPath. Finally the
 * completion callback is called with that path. StartCapture activates shareObj and sets path and
 * completeAction before it starts CaptureAndSave.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShareTool : MonoBehaviour
{
    public GameObject shareObj;
    [Tooltip("截图宽度px")]
    public int width;
    [Tooltip("截图高度py")]
    public int height;
    [Tooltip("截图存储路径")]
    public string path;
    public Camera cam;

    // 截图
    private Texture2D mtexture;
    private RenderTexture rt;
    private Rect ret;
    private Action<string> completeAction;

    /// <summary>
    /// Set in Awake, so the last ShareTool to wake is the one held here.
    /// </summary>
    public static ShareTool Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public void StartCapture(Action<string> complete)
    {
        shareObj.SetActive(true);
        path = Application.persistentDataPath + "/share_" + DateTime.Now.Ticks + ".png";
        completeAction = complete;
        StartCoroutine(CaptureAndSave());
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 截图并存储
    /// </summary>
    /// <returns></returns>
    public IEnumerator CaptureAndSave()
    {
        yield return new WaitForEndOfFrame();

        // The third argument is the depth buffer size.
        rt = new RenderTexture(width, height, 30);    // 分辨率最好与原图等同
        cam.targetTexture = rt;     // 相机渲染到RenderTexture
        cam.Render();
        RenderTexture.active = rt;      // 获取内存输出
        mtexture = new Texture2D(width, height, TextureFormat.RGB24, false);      // 绘制Texture类型为RGB24
        ret.width = width;
        ret.height = height;
        // ReadPixels copies from RenderTexture.active, so rt has to be made active first.
        mtexture.ReadPixels(ret, 0, 0);      // 改变贴图
        mtexture.Apply();

        // Sends the camera back to the screen and clears the active target.
        cam.targetTexture = null;        // 渲染到屏幕
        RenderTexture.active = null;

        UnityEngine.Object.Destroy(mtexture);       // 销毁Texture
        
        ImageData pack = new ImageData();
        pack.data = mtexture.EncodeToPNG();     // 获取PNG数据
        pack.timestamp = DateTime.Now.Ticks;

        // File.Create overwrites any existing file at path.
        FileStream file = File.Create(path);
        file.Write(pack.data, 0, pack.data.Length);
        file.Close();

        if (null != completeAction)
        {
            completeAction(path);
        }
        
    }

    // 结构体数据
    // 长度 = sizeof(long) + 数据长度
    private struct ImageData
    {
        public long timestamp;      // 时间戳
        public byte[] data;         // 数据
    }
}
