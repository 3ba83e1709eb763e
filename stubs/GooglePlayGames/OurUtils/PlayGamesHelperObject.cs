// Stand-in of the Play Games plug-in's helper object: a hidden GameObject, kept across scene
// loads, whose Update runs on the main thread the actions that background threads queue.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
    public class PlayGamesHelperObject : MonoBehaviour
    {
        private static readonly Queue<Action> queue = new Queue<Action>();
        private static PlayGamesHelperObject instance;

        // Call on the main thread.
        public static void CreateObject()
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("PlayGames_HelperObject");
                UnityEngine.Object.DontDestroyOnLoad(obj);
                instance = obj.AddComponent<PlayGamesHelperObject>();
            }
        }

        // Any thread: the action runs in a later frame, in the order queued.
        public static void RunOnGameThread(Action action)
        {
            lock (queue)
            {
                queue.Enqueue(action);
            }
        }

        private void Update()
        {
            Action[] actions;
            lock (queue)
            {
                actions = queue.ToArray();
                queue.Clear();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
