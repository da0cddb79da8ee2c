// Stand-in for the ShareREC screen recorder and share service: it counts the frames rendered while recording and prints what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharerec
{
    public class ShareREC
    {
        public delegate void OnRecorderStarted();
        public delegate void OnRecorderStopped();
        public delegate void OnReturnFromShare();

        public static OnRecorderStarted OnRecorderStartedHandler;
        public static OnRecorderStopped OnRecorderStoppedHandler;
        public static OnReturnFromShare OnReturnFromShareHandler;

        static int startFrame = -1;
        static string text;
        static readonly List<string> attributes = new List<string>();

        public static bool IsAvailable()
        {
            return true;
        }

        public static void StartRecorder()
        {
            startFrame = Time.frameCount;
            text = null;
            attributes.Clear();
            Console.WriteLine("ShareREC: recording started");
            if (OnRecorderStartedHandler != null)
            {
                OnRecorderStartedHandler();
            }
        }

        public static void StopRecorder()
        {
            if (startFrame < 0)
            {
                return;
            }
            int frames = Time.frameCount - startFrame;
            startFrame = -1;
            if (OnRecorderStoppedHandler != null)
            {
                OnRecorderStoppedHandler();
            }
            Console.WriteLine("ShareREC: recording stopped after " + frames + " frames, text \"" + text + "\", " + string.Join(", ", attributes));
        }

        public static void SetText(string value)
        {
            text = value;
        }

        public static void AddCustomAttr(string key, string value)
        {
            attributes.Add(key + "=" + value);
        }
    }
}
