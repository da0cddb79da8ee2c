/*
 * Smooths per-frame face pose across frames, keeping the previous filtered values in the six
 * fields. Each call moves every filtered value toward the new measurement by a weight that grows
 * with the size of the jump, so small jitter is damped and large moves are followed. ReInitData
 * zeroes the state so the next call reseeds position.
 */
using UnityEngine;

public class TransfromFilterAlgo  {
        //face variety of the previous frame
    private float z_bar;    //face depth
    private float x_bar;    //pixel position of the horizontal direction
    private float y_bar;    //pixel position of the vertical direction 
    private float pitch_bar;    
    private float roll_bar;       //Euler rotation
    private float yaw_bar;       //Euler rotation

    public TransfromFilterAlgo()
    {
    }


    public void ReInitData()
    {
        Z_Bar = 0;
        X_Bar = 0;
        Y_Bar = 0;
        pitch_Bar = 0;
        roll_Bar = 0;
        yaw_Bar = 0;
    }

    public float Z_Bar
    {
        get { return z_bar; }
        set { z_bar = value; }
    }
    public float X_Bar
    {
        get { return x_bar; }
        set { x_bar = value; }
    }

    public float Y_Bar
    {
        get { return y_bar; }
        set { y_bar = value; }
    }

    public float pitch_Bar
    {
        get { return pitch_bar; }
        set { pitch_bar = value; }
    }

    public float roll_Bar
    {
        get { return roll_bar; }
        set { roll_bar = value; }
    }

    public float yaw_Bar
    {
        get { return yaw_bar; }
        set { yaw_bar = value; }
    }

    //平滑滤波
    public void CalFacePositionFilter(Vector3[] calculateResult)
    {
        // An all-zero position means there is no history. Position is then copied unfiltered from
        // calculateResult[1], and the angles are left unchanged this call.
        if ((Z_Bar == 0) && (X_Bar == 0) && (Y_Bar == 0))
        {
            Z_Bar = calculateResult[1].z;
            X_Bar = calculateResult[1].x;
            Y_Bar = calculateResult[1].y;
        }
        else
        {
            // Each angle puts weight d/(d+1.92) on the measurement, where d is the absolute
            // difference; [0].x is pitch, .y is yaw and .z is roll. For example, old 0 and new
            // 1.92 give 0.96, while new 0.1 gives about 0.005.
            pitch_Bar = pitch_Bar * 1.92f / (Mathf.Abs(pitch_Bar - calculateResult[0].x) + 1.92f)
            + calculateResult[0].x * Mathf.Abs(pitch_Bar - calculateResult[0].x) / (Mathf.Abs(pitch_Bar - calculateResult[0].x) + 1.92f);

            yaw_Bar = yaw_Bar * 1.92f / (Mathf.Abs(yaw_Bar - calculateResult[0].y) + 1.92f)
            + calculateResult[0].y * Mathf.Abs(yaw_Bar - calculateResult[0].y) / (Mathf.Abs(yaw_Bar - calculateResult[0].y) + 1.92f);

            roll_Bar = roll_Bar * 1.92f / (Mathf.Abs(roll_Bar - calculateResult[0].z) + 1.92f)
            + calculateResult[0].z * Mathf.Abs(roll_Bar - calculateResult[0].z) / (Mathf.Abs(roll_Bar - calculateResult[0].z) + 1.92f);

            // Position differences are scaled by calculateResult[2].y before weighting, with
            // constant 1.32 for x and 1.76 for y.
            X_Bar = X_Bar * (1.32f / (Mathf.Abs(X_Bar - calculateResult[1].x) * calculateResult[2].y + 1.32f))
            + calculateResult[1].x * (Mathf.Abs(X_Bar - calculateResult[1].x) * calculateResult[2].y / (Mathf.Abs(X_Bar - calculateResult[1].x) * calculateResult[2].y + 1.32f));
            Y_Bar = Y_Bar * (1.76f / (Mathf.Abs(Y_Bar - calculateResult[1].y) * calculateResult[2].y + 1.76f))
            + calculateResult[1].y * (Mathf.Abs(Y_Bar - calculateResult[1].y) * calculateResult[2].y / (Mathf.Abs(Y_Bar - calculateResult[1].y) * calculateResult[2].y + 1.76f));

            // Depth uses the difference relative to Z_Bar, with constant 0.066. For example, old
            // 100 and new 110 give a relative difference of 0.1, a weight of about 0.6 and a
            // result of about 106.
            Z_Bar = Z_Bar * (0.066f / (Mathf.Abs(Z_Bar - calculateResult[1].z) / Z_Bar + 0.066f))
            + calculateResult[1].z * (Mathf.Abs(Z_Bar - calculateResult[1].z) / Z_Bar / (Mathf.Abs(Z_Bar - calculateResult[1].z) / Z_Bar + 0.066f));
        }
    }
}
