/*
 * Holds a head pose as yaw, pitch and roll floats, zero by default. SetTrackAngle overwrites all
 * three so one instance can be reused.
 */
using UnityEngine;

public class TrackAngles {
    public float yaw;
    public float pitch;
    public float roll;

    public TrackAngles()
    {
        yaw = 0f;
        pitch = 0f;
        roll = 0f;
    }

    public TrackAngles(float yaw, float pitch, float roll)
    {
        this.yaw = yaw;
        this.pitch = pitch;
        this.roll = roll;
    }

    public void SetTrackAngle(float yaw, float pitch, float roll)
    {
        this.yaw = yaw;
        this.pitch = pitch;
        this.roll = roll;
    }
}
