using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the scene as the example player does, in a new persistentDataPath, and keeps what goes to stdout
// (the Android app hearing its callbacks) and stderr (exceptions).
public abstract class PlayerTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    protected readonly StringWriter errors = new StringWriter();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;

    protected PlayerTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(output);
        Console.SetError(errors);
        Scene.Load();
        Player.RunFrame();
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
    }

    protected static void Film(string frame, int frames = 1)
    {
        Program.Film("frames/" + frame + ".png", frames);
    }

    // A message as the Android app sends it; a frame runs after it.
    protected static void Send(string target, string method, string arg = null)
    {
        GameObject.Find(target).SendMessage(method, arg);
        Player.RunFrame();
    }

    protected static MaskBase Mask(ConfigRes.MaskItem item)
    {
        return ResManager.Instance.GetMaskControl(item);
    }

    protected static bool Shown(ConfigRes.MaskItem item)
    {
        MaskBase mask = Mask(item);
        return mask != null && mask.gameObject.activeInHierarchy;
    }

    protected static T Part<T>(MaskBase mask, string name)
    {
        return ResManager.FindChild(mask.transform, name).GetComponent<T>();
    }

    protected static Material Plane
    {
        get { return GameObject.Find("Plane").GetComponent<Renderer>().material; }
    }
}
