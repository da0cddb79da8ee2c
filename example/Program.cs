using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The example player. Unity's part: it loads the scene and runs frames, the camera showing the pictures it is given.
// The Android app's part: it sends Masker and Record their messages. Commands come on stdin, one a line:
//   frame FILE.png [N]        the camera films the picture for N frames (1 if not given)
//   OBJECT METHOD [ARG]       a message, as the Android app sends it; a frame runs after it
//   dump                      the visible state of the masks and the camera plane
//   # ...                     a comment, printed as it is
public static class Program
{
    static readonly Dictionary<string, Color32[]> pictures = new Dictionary<string, Color32[]>();

    public static void Main()
    {
        Scene.Load();
        Player.RunFrame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 3);
            if (words[0].Length == 0)
            {
                continue;
            }
            if (words[0].StartsWith("#"))
            {
                Console.WriteLine(line);
            }
            else if (words[0] == "dump")
            {
                Console.Write(Dump());
            }
            else if (words[0] == "frame" && words.Length > 1)
            {
                Film(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
            }
            else if (words.Length > 1 && GameObject.Find(words[0]) != null)
            {
                GameObject.Find(words[0]).SendMessage(words[1], words.Length > 2 ? words[2] : null);
                Player.RunFrame();
            }
            else
            {
                Console.Error.WriteLine("unknown command: " + line);
            }
        }
    }

    public static void Film(string file, int frames)
    {
        Color32[] picture;
        if (!pictures.TryGetValue(file, out picture))
        {
            Texture2D texture = new Texture2D(2, 2);
            string path = File.Exists(file) ? file : Path.Combine(AppContext.BaseDirectory, file);
            if (!texture.LoadImage(File.ReadAllBytes(path)) || texture.width != 640 || texture.height != 480)
            {
                throw new InvalidDataException(file + " is not a 640x480 RGB or RGBA PNG");
            }
            picture = pictures[file] = texture.GetPixels32();
        }
        for (int i = 0; i < frames; i++)
        {
            Player.CameraFrame(picture);
            Player.RunFrame();
        }
    }

    public static string Dump()
    {
        StringWriter text = new StringWriter();
        foreach (string parent in new[] { "FaceMask", "FaceMask2", "Canvas" })
        {
            foreach (Transform t in GameObject.Find(parent).GetComponentsInChildren<Transform>())
            {
                if (t.parent != null)
                {
                    text.WriteLine("{0} pos {1} rot {2}{3}", PathOf(t), t.position, t.rotation.eulerAngles,
                        string.Concat(t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => " | " + c)));
                }
            }
        }
        text.WriteLine("Plane " + GameObject.Find("Plane").GetComponent<Renderer>().material);
        return text.ToString();
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
