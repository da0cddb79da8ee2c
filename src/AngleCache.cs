/*
 * Keeps the three most recent TrackAngles in arrival order and averages them. GetInstance lazily
 * creates one shared instance, though the public constructor also allows separate ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AngleCache
{
    private static AngleCache instance;

    private List<TrackAngles> queue;

    TrackAngles averageAngle;
    public AngleCache()
    {
        queue = new List<TrackAngles>(3);
        averageAngle = new TrackAngles();
    }

    public static AngleCache GetInstance()
    {
        if (instance == null)
        {
            instance = new AngleCache();
        }
        return instance;
    }

    public void Add(TrackAngles angle)
    {
        // At capacity, the oldest entry is dropped before appending, so the count never exceeds
        // three.
        if (queue.Count == 3)
        {
            queue.RemoveAt(0);
        }
        queue.Add(angle);
    }

    /// <summary>
    /// Returns the oldest entry and removes it, or null when empty.
    /// </summary>
    public TrackAngles Remove()
    {
        if (queue.Count == 0)
        {
            return null;
        }
        TrackAngles retAngle = queue[0];
        queue.Remove(retAngle);
        return retAngle;
    }

    /// <summary>
    /// Each call overwrites and returns the same averageAngle object, so a caller holding an
    /// earlier result sees it change.
    /// </summary>
    public TrackAngles Average()
    {
        float sumYaw = 0.0f, sumPitch = 0.0f, sumRoll = 0.0f;
        for (int i = 0; i < queue.Count; ++i)
        {
            sumYaw += queue[i].yaw;
            sumPitch += queue[i].pitch;
            sumRoll += queue[i].roll;
        }
        averageAngle.SetTrackAngle(sumYaw / queue.Count, sumPitch / queue.Count, sumRoll / queue.Count);
        return averageAngle;
    }

    public void Clear()
    {
        queue.Clear();
    }

    public int Count()
    {
        return queue.Count;
    }
}
