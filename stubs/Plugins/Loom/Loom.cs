// Stand-in for the Loom script (the common Unity community main-thread dispatcher): only
// QueueOnMainThread, the one call src makes. Actions queued from any thread run on the engine
// stand-in's frame loop (EngineLoop.FrameUpdate) on the next frame, in queue order; the Loom
// script is not available here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    static readonly object queueLock = new object();
    static List<Action> queued = new List<Action>();
    static List<Action> running = new List<Action>();

    static Loom()
    {
        EngineLoop.FrameUpdate += RunQueued;
    }

    /// <summary>
    /// Queues action to run on the main thread during the next frame. Safe to call from any
    /// thread; an action queued while the queue is running waits for the frame after.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        if (action == null)
        {
            return;
        }
        lock (queueLock)
        {
            queued.Add(action);
        }
    }

    static void RunQueued()
    {
        lock (queueLock)
        {
            if (queued.Count == 0)
            {
                return;
            }
            List<Action> swap = running;
            running = queued;
            queued = swap;
        }
        for (int i = 0; i < running.Count; i++)
        {
            try
            {
                running[i]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        running.Clear();
    }
}
