/*
 * Runs file downloads one at a time by queuing each request and downloading only the item at the
 * head of the queue, using a new WebClient for each item. DownLoadFile enqueues a request and
 * calls Execute, which starts the head item unless it is already loading. Each client's progress
 * and completion events are routed back to the head item's handlers. Completion dequeues that item
 * and calls Execute for the next one, so the queue is the only shared state and its head is taken
 * to be the active download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.ComponentModel;
using UnityEngine;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

class LoadFileItem
{
    public string url;
    public string localPath;

    public DownloadProgressChangedEventHandler progressHandler;
    public AsyncCompletedEventHandler completeHandler;
    /// <summary>
    /// Set once DownloadFileAsync is issued, so repeated Execute calls never start the head item
    /// twice.
    /// </summary>
    public bool isLoading;
}

public class DownloadManager : Singleton<DownloadManager>
{
    

    Queue m_RequestQueue = new Queue();
    
    public DownloadManager()
    {
        // Chains this callback after any existing one; a multicast delegate returns its last
        // result, so a certificate is accepted only when there are no SSL policy errors.
        ServicePointManager.ServerCertificateValidationCallback =
            (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback,
           new RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None)); ;
    }

    public void DownLoadFile(string url, string localPath,DownloadProgressChangedEventHandler OnDownLoadProgressChange,AsyncCompletedEventHandler OnDownloadFileCompleted)
    {
        LoadFileItem item = new LoadFileItem();
        item.url = url;
        item.localPath = localPath;
        item.progressHandler = OnDownLoadProgressChange;
        item.completeHandler = OnDownloadFileCompleted;

        m_RequestQueue.Enqueue(item);

        Execute();
    }

    void OnLoadFileComplete(object sender, AsyncCompletedEventArgs e)
    {
        // Takes the finished download to belong to the head item; the caller's handler runs before
        // the next download is started.
        LoadFileItem item = (LoadFileItem)m_RequestQueue.Dequeue();
        if (item != null)
        {
            if (item.completeHandler != null)
            {
                item.completeHandler(sender, e);
            }

            item.isLoading = false;
            
            

        }

        Execute();
    }

    void OnLoadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        LoadFileItem item = (LoadFileItem)m_RequestQueue.Peek();
        if (item != null && item.progressHandler != null)
        {
            item.progressHandler(sender, e);
        }
    }

    void Execute()
    {
        if (m_RequestQueue.Count > 0)
        {
            LoadFileItem item = (LoadFileItem)m_RequestQueue.Peek();

            if (!item.isLoading)
            {
                Uri newUri = new Uri(item.url);


                Debug.Log("[Load File ] " + item.url);
                WebClient client = new WebClient();
                client.DownloadProgressChanged += OnLoadProgress;
                client.DownloadFileCompleted += OnLoadFileComplete;
                
                // The download starts only if the destination folder exists or could be created;
                // otherwise the item stays at the head, not loading.
                if (FileHelper.SafeCreateDictionary(item.localPath))
                    {
                        client.DownloadFileAsync(newUri, item.localPath);
                        item.isLoading = true;
                    }

            }
        }           
    }
}
