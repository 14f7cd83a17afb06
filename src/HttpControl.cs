/*
 * Wraps one UnityWebRequest to a stored URL, run as a coroutine. SendMsg sends content as a UTF-8
 * JSON body, using POST when method is 1 and GET otherwise, with token as the Authorization
 * header. On success it passes the response text to incident.OnCompleted, then runs action, then
 * marks the request done. GetIcon downloads an image and hands the texture to action and to
 * incident.TextureCompleted together with textureIndex. GetIsWancheng stays false until one of
 * these success paths finishes.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class HttpControl
{
    /// <summary>
    /// 请求地址
    /// </summary>
    private string url;

    /// <summary>
    /// 请求内容
    /// </summary>
    public string content;

    /// <summary>
    /// token
    /// </summary>
    private string token;

    /// <summary>
    /// 图片索引
    /// </summary>
    private int textureIndex;


    /// <summary>
    /// 方式 POST = 1 ，其他为 GET
    /// </summary>
    int method = 1;

    /// <summary>
    /// 请求完成标识
    /// </summary>
    bool isWancheng;
    public HttpControl(string url, string content, string token, int method = 1)
    {
        this.url = url;
        this.content = content;
        this.token = token;
        isWancheng = false;
        this.method = method;
    }
    /// <summary>
    /// The URL-only constructors leave content and token unset and keep method at its initializer
    /// 1, so SendMsg on such an instance sends a POST with no body.
    /// </summary>
    public HttpControl(string url, int textureIndex = 1)
    {
        this.url = url;
        isWancheng = false;
        this.textureIndex = textureIndex;
    }
    public HttpControl(string url)
    {
        this.url = url;
        isWancheng = false;
    }

    public HttpIncident incident = new HttpIncident();

    public IEnumerator SendMsg(Action action = null)
    {
        Debug.Log("请求地址：" + url);
        //服务器请求
        using var webRequest = new UnityWebRequest(url, method == 1 ? "POST" : "GET");
        // A body is attached only for non-empty content; otherwise the request has no upload
        // handler.
        if (content != "" && content != null)
        {
            byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(content);
            webRequest.uploadHandler = new UploadHandlerRaw(postBytes);
        }
        webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
        webRequest.SetRequestHeader("Authorization", token);
        webRequest.downloadHandler = new DownloadHandlerBuffer();

        var ao = webRequest.SendWebRequest();

        yield return ao;

        // On failure only a log line is written: no callbacks run and the completion flag stays
        // false.
        if (ao.webRequest.isDone && ao.webRequest.error == null)
        {
            Debug.Log("\n" + "请求地址：" + url + "\ns" + "网络请求返回数据" + ao.webRequest.downloadHandler.text);
            try
            {
                if (ao.webRequest.downloadHandler.text != null)
                {
                    // The completion flag is set after both callbacks, so if either one throws,
                    // the exception is logged and the flag stays false.
                    incident?.OnCompleted?.Invoke(ao.webRequest.downloadHandler.text);
                    action?.Invoke();
                    isWancheng = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
                Debug.Log("请求出错！！！！！！！！！！！！" + e);
            }
        }
        else
        {
            Debug.Log("error receiving.");
        }
    }



    //获取图标
    public IEnumerator GetIcon(Action<Texture> action = null)
    {
        // An empty URL ends the coroutine at once, with no request and no callbacks.
        if (url == "")
        {
            yield break;
        }
        using var webRequest = new UnityWebRequest(url);

        var downloadHandler = new DownloadHandlerTexture();
        webRequest.downloadHandler = downloadHandler;
        var ao = webRequest.SendWebRequest();//开始服务器发送请求
        yield return ao;//当任务完成，则会开始接受返回值

        if (ao.webRequest.isDone && ao.webRequest.error == null)
        {

            action?.Invoke(downloadHandler.texture);
            // TextureCompleted also receives textureIndex (default 1), so one handler can tell
            // several downloads apart.
            incident.TextureCompleted?.Invoke(textureIndex, downloadHandler.texture);
            isWancheng = true;
        }
        else
        {
            Debug.Log("error receiving.");
        }
    }

    public bool GetIsWancheng { get => isWancheng; }
}

/// <summary>
/// 请求返回事件
/// </summary>
public class HttpIncident
{
    /// <summary>
    /// Callers assign these before starting the coroutine; a delegate left null is skipped by the
    /// null-conditional invoke.
    /// </summary>
    public Action<string> OnCompleted;
    public Action<int, Texture> TextureCompleted;

}
