/*
 * Turns one tracked face (a 106-point landmark result with eye distance and head angles) into a
 * head pose, a camera-space position, and mouth and eyebrow scores. CalculateInitialData checks
 * whether a frame is usable as a start and seeds the position state. CalculatePositionData runs
 * per frame and returns pose, position and mouth/eye values. It also leaves the expression results
 * in public fields for a smoothing filter to read. Fields x, z, x0 and modify_Roll carry over
 * between calls, so each result partly depends on the previous frame.
 */
using UnityEngine;
using System;

public class Algorithm
{
    /// <summary>
    /// x and y are landmark 46's offset from the image centre in units of 64 pixels, corrected for
    /// pose; X, Y and Z are the camera-space position scaled from them and z.
    /// </summary>
    private float x, y;
    private float X, Y, Z;

    //factor
    private float factor_Pitch2X1 = -0.1f;
    private float factor_Pitch2X2 = 0.13f;
    private float factor_XScale = 16.35f;
    private float factor_YScale = 16.25f;
    private float factor_x0 = 0.675f;
    private float factor_z0 = 1320;
    private float factor_Pitch0 = -11;
    private float factor_PitchUp0 = -13;
    private float factor_YawUp0 = 30;
    private float factor_PitchMultiplier = 1.18f;
    private float factor_YawMultiplier = 1.2f;
    private float factor_PitchYaw2y = -0.1f;
    private float factor_PitchRoll2y = 0.14f;
    private float factor_YawPitch2Roll = -0.02f;
    private float factor_x2Pitch = -2.9f;
    private float factor_Roll2xy = -0.5f;

    //initial
    //初始化相机参数
    private float x0, y0, z0, z = 10;

    //calculate modelview
    public float modify_Eye, modify_Pitch, modify_Yaw, modify_Roll;
    private float MouthHeight;

    //calculate expression
    private float MouthR, MouthL;
    private float trans_MouthR, trans_MouthL;
    private float EyeBrowR, EyeBrowL;
    private float trans_EyeBrowR, trans_EyeBrowL;
    public float result_EyeBrowL, result_EyeBrowR, result_EyeBrow_bar, result_MouthUp, result_MouthR, result_MouthL;
    public float MouthOpen;
    private float trans_Mouth = 1.0f;

    /// <summary>
    /// Returns true only when landmark 46 lies strictly inside x 120..520 and y 100..380 and the
    /// head is near frontal: yaw within ±18, pitch within ±16, roll within 70..110 (90 is upright).
    /// Only on success are modify_Pitch, modify_Yaw, modify_Eye, x, y, z0 and z written.
    /// </summary>
    public bool CalculateInitialData(TrackerSDK.st_mobile_106_t trackResult)
    {
        TrackerSDK.cv_pointf_t[] face = trackResult.points_array;
        if (face[46].x > 120 && face[46].x < 520)
        {
            if (face[46].y > 100 && face[46].y < 380)
            {
                if (trackResult.yaw > -18 && trackResult.yaw < 18)
                {
                    if (trackResult.pitch > -16 && trackResult.pitch < 16)
                    {
                        if (trackResult.roll > 70 && trackResult.roll < 110)
                        {
                            {
                                //computing modelviews
                                modify_Pitch = (trackResult.pitch * this.factor_PitchMultiplier) + (trackResult.roll - 90.0f) * trackResult.yaw * this.factor_PitchMultiplier / 90.0f + this.factor_Pitch0;
                                // Example for the line above: pitch 10, roll 100, yaw 9 gives 11.8
                                // + 10*9*1.18/90 (1.18) - 11 = 1.98; a level upright head (pitch
                                // 0, roll 90) gives factor_Pitch0, -11.
                                modify_Yaw = trackResult.yaw * this.factor_YawMultiplier;
                                //睁眼程度
                                if (trackResult.eye_dist > 120)
                                {
                                    // Both branches track the eye distance closely and return it
                                    // unchanged at their reference points: (120^8/120)^(1/7) = 120
                                    // and (100^11/100)^0.1 = 100. This switch is at 120, while
                                    // CalculatePositionData switches at 110.
                                    modify_Eye = Mathf.Pow(Mathf.Pow(trackResult.eye_dist, 8) / 120, 0.142857149f);
                                }
                                else
                                {
                                    modify_Eye = Mathf.Pow(Mathf.Pow(trackResult.eye_dist, 11) / 100, 0.1f);
                                }
                                if (modify_Pitch > this.factor_Pitch0)
                                {
                                    // Looking up past factor_Pitch0 shrinks the eye measure by the
                                    // cosine of the excess: modify_Pitch 49 is 60 degrees past -11
                                    // and halves it.
                                    modify_Eye = modify_Eye * Mathf.Cos((modify_Pitch - this.factor_Pitch0) / 180.0f * Mathf.PI);
                                }
                                if (Mathf.Abs(modify_Yaw) > this.factor_YawUp0)
                                {
                                    // A strong turn enlarges it again: |modify_Yaw| 40 is 10 past
                                    // 30 and multiplies it by 1.1.
                                    modify_Eye = modify_Eye * ((Mathf.Abs(modify_Yaw) - this.factor_YawUp0) / 100.0f + 1.0f);
                                }
                                //初始化位置
                                x = ((face[46].x - 320) + this.factor_Pitch2X1 * (675f / z) * Mathf.Sin((modify_Pitch - this.factor_Pitch0) / 180.0f * Mathf.PI) - this.factor_Pitch2X2 * Mathf.Abs(675f / z * Mathf.Sin((modify_Pitch - this.factor_Pitch0) / 180.0f * Mathf.PI))) / 64f + this.x0 / z;
                                // modify_Roll is never set in this method, so it holds the last
                                // CalculatePositionData value, or 0 before any.
                                y = ((face[46].y - 240) + this.factor_PitchYaw2y * (0.5625f / z) * (modify_Pitch - this.factor_Pitch0) * modify_Yaw + this.factor_PitchRoll2y * (0.5625f / z) * (modify_Pitch - this.factor_Pitch0) * modify_Roll) / 64f + this.y0 / z;
                                z0 = this.factor_z0;
                                //转换到相机坐标
                                z = (z0 / modify_Eye) / 10.0f * 2.4f * Mathf.Pow(Mathf.Cos(modify_Yaw / 180.0f * Mathf.PI), 0.5f);
                                return true;
                            }
                        }
                    }
                }
            }
        }
        // Any failed check leaves every field unchanged.
        return false;
    }
    /// <summary>
    /// trackResult supplies landmarks, eye distance and the raw pitch that selects the mouth
    /// formula; angles supplies the head angles for the pose. Returns [0] = (-modify_Pitch,
    /// modify_Yaw, modify_Roll) in degrees, [1] = (Y, X, Z) with Y first, [2] = (MouthOpen,
    /// modify_Eye, 0).
    /// </summary>
    public Vector3[] CalculatePositionData(TrackerSDK.st_mobile_106_t trackResult, TrackAngles angles)
    {
        TrackerSDK.cv_pointf_t[] face = trackResult.points_array;
        // blink is a constant that scales only Z. The radian Pitch, Yaw and Roll below feed only
        // the mouth and brow formulas; Roll is offset so an upright 90 becomes 0.
        float blink = 0.5085457f;

        //pragma mark -- Calculate "model computing" factors
        float Pitch = (float)(angles.pitch / 180.0 * Math.PI), Yaw = (float)(angles.yaw / 180.0 * Math.PI), Roll = (float)((angles.roll - 90) / 180.0 * Math.PI);

        //计算头运动的模拟量modify_Pitch
        if (angles.pitch > this.factor_PitchUp0)
        {
            // Above factor_PitchUp0 (-13) the whole pitch is scaled by 1.18; below it only the
            // part down to -13 is scaled and the rest is added 1:1, so both branches agree at -13.
            // Example: pitch -20 gives -15.34 - 7 = -22.34 rather than -23.6.
            modify_Pitch = angles.pitch * this.factor_PitchMultiplier + (angles.roll - 90.0f) * angles.yaw * this.factor_PitchMultiplier / 90.0f + this.factor_Pitch0;
        }
        else
        {
            modify_Pitch = this.factor_PitchUp0 * this.factor_PitchMultiplier + (angles.pitch - this.factor_PitchUp0) + (angles.roll - 90.0f) * angles.yaw * this.factor_PitchMultiplier / 90.0f + this.factor_Pitch0;
        }
        //根据左右转的程度修正modify_Pitch
        modify_Pitch = modify_Pitch + x * this.factor_x2Pitch;
        // Values above 24 are compressed to 60 percent: 34 becomes 24 + 0.6*10 = 30. The line
        // above adds a term in x, which still holds the previous frame's value because x is
        // recomputed further down.
        modify_Pitch = Mathf.Min(24, modify_Pitch) + 0.6f * Mathf.Max(0, modify_Pitch - 24);
        modify_Yaw = angles.yaw * this.factor_YawMultiplier;
        modify_Roll = angles.roll - 90;
        if (modify_Pitch < 0)
        {
            // Only when pitched below zero does yaw feed roll: modify_Yaw 20 and modify_Pitch -10
            // add 20*-10*-0.02 = 4 degrees.
            modify_Roll = angles.roll - 90 + modify_Yaw * modify_Pitch * this.factor_YawPitch2Roll;
        }

        //计算张眼程度
        if (trackResult.eye_dist > 110)
        {
            // Unlike CalculateInitialData, no yaw boost follows this eye measure.
            modify_Eye = Mathf.Pow(Mathf.Pow(trackResult.eye_dist, 8) / 120, 0.142857149f);
        }
        else
        {
            modify_Eye = Mathf.Pow(Mathf.Pow(trackResult.eye_dist, 11) / 100, 0.1f);
        }
        if (modify_Pitch > this.factor_Pitch0)
        {
            modify_Eye = modify_Eye * Mathf.Cos((modify_Pitch - this.factor_Pitch0) / 180.0f * Mathf.PI);
        }
        // From the first per-frame call on, x0 equals factor_x0, and CalculateInitialData then
        // reads that value too.
        z0 = this.factor_z0;
        x0 = this.factor_x0;
        y0 = 0;

        //计算关键参数
        z = (z0 / modify_Eye) / 10.0f * 2.4f * Mathf.Pow(Mathf.Cos(modify_Yaw / 180.0f * Mathf.PI), 0.5f);
        // The roll terms shift the anchor by factor_Roll2xy times roll times its sine (for x) or
        // cosine (for y), in pixels before the division by 64.
        x = ((face[46].x - 320) + this.factor_Roll2xy * Mathf.Sin(modify_Roll / 180f * Mathf.PI) * modify_Roll + this.factor_Pitch2X1 * (675f / z) * Mathf.Sin((modify_Pitch - this.factor_Pitch0) / 180.0f * Mathf.PI) - this.factor_Pitch2X2 * Mathf.Abs(675f / z * Mathf.Sin((modify_Pitch - this.factor_Pitch0) / 180.0f * Mathf.PI))) / 64f + this.x0 / z;
        y = ((face[46].y - 240) + this.factor_Roll2xy * Mathf.Cos(modify_Roll / 180f * Mathf.PI) * modify_Roll + this.factor_PitchYaw2y * (0.5625f / z) * (modify_Pitch - this.factor_Pitch0) * modify_Yaw + this.factor_PitchRoll2y * (0.5625f / z) * (modify_Pitch - this.factor_Pitch0) * modify_Roll) / 64f + this.y0 / z;

        // Multiplying by z and dividing by the scale factors makes the offset grow with distance;
        // the signs are flipped.
        X = -x * z / this.factor_XScale;
        Y = -y * z / this.factor_YScale;
        Z = z * blink;

        //计算嘴巴张开程度
        MouthHeight = (float)Math.Sqrt(Math.Pow(face[87].y - face[93].y, 2) + Math.Pow(face[87].x - face[93].x, 2));
        // MouthHeight is the pixel distance between landmarks 87 and 93; dividing by modify_Eye
        // makes it relative to face size in the image.
        trans_Mouth = 100f * MouthHeight / modify_Eye;
        // The raw tracker pitch, not angles.pitch, picks the branch. Each branch subtracts a
        // baseline built from pose, x and z from trans_Mouth, then divides by a pose-dependent
        // scale.
        if (trackResult.pitch > 0)
        {
            MouthOpen = (trans_Mouth - (-1556698.1f - 42.82948f / z
                          + 531690.4f * Mathf.Cos(Pitch)
                          + 1519126.1f / Mathf.Cos(Pitch)
                          - 494078.56f / Mathf.Cos(Pitch) / Mathf.Cos(Pitch)
                          + 29.27076f * Mathf.Cos(Yaw) / z)) / (-9.35439f
                          + 0.5528530f * Mathf.Cos(Yaw)
                          + 9.117298f * Mathf.Cos(Pitch));
        }
        else
        {
            MouthOpen = (trans_Mouth - (818.8123f + 627.4088f / z
                          - 705.2779f * Mathf.Cos(Pitch)
                          + 177.8935f * Mathf.Cos(Yaw) / z
                          - 61.27669f * x
                          - 1060.281f * Mathf.Cos(Yaw)
                          + 60.78815f * x / Mathf.Cos(Pitch)
                          + 984.0019f * Mathf.Cos(Yaw) * Mathf.Cos(Pitch)
                          - 794.6787f * Mathf.Cos(Pitch) / z)) / (0.4475110f * Mathf.Cos(Yaw));
        }
        // Scaled by 0.6 and capped at 100 from above; there is no lower bound.
        MouthOpen = Mathf.Min(MouthOpen * 0.6f, 100);

        // MouthR is the perpendicular distance of landmark 90 from the line through landmarks 49
        // and 16 (absolute cross product over line length); MouthL does the same for landmark 84.
        // Multiplying by z, which falls as modify_Eye rises, offsets the face's pixel size.
        MouthR = z * Mathf.Abs((face[49].x - face[16].x) * face[90].y
                                                + (face[16].y - face[49].y) * face[90].x
                                                + face[49].y * face[16].x
                                                - face[16].y * face[49].x) / (float)Math.Sqrt((face[49].x - face[16].x) * (face[49].x - face[16].x)
                                                                                            + (face[16].y - face[49].y) * (face[16].y - face[49].y));
        MouthL = z * Mathf.Abs((face[49].x - face[16].x) * face[84].y
                                                + (face[16].y - face[49].y) * face[84].x
                                                + face[49].y * face[16].x
                                                - face[16].y * face[49].x) / (float)Math.Sqrt((face[49].x - face[16].x) * (face[49].x - face[16].x)
                                                                                            + (face[16].y - face[49].y) * (face[16].y - face[49].y));
        // trans_MouthR and trans_MouthL are pose-dependent references; a corner exactly at its
        // reference gives a ratio of 1.
        trans_MouthR = -58.1908f + 271.6633f / z
                                    - 366.011f * Mathf.Cos(Pitch) / z
                                    - 39.7165f * Mathf.Cos(Pitch) * x
                                    + 25.36682f * y * Mathf.Cos(Yaw)
                                    + 230.3156f * Mathf.Cos(Yaw)
                                    + 37.76336f * x;
        trans_MouthL = -107.693f + 235.1954f / z
                                    - 229.421f * Mathf.Cos(Pitch) / z
                                    + 95.67326f * Mathf.Cos(Pitch) * x
                                    - 23.7722f * y * Mathf.Cos(Yaw)
                                    + 246.6837f * Mathf.Cos(Yaw)
                                    - 97.6449f * x;
        // Examples: ratio 1.0 gives 25, 1.2 gives 75, 0.9 gives 0, and 1.4 gives 125, which the
        // next lines cap at 100.
        result_MouthR = (MouthR / trans_MouthR - 0.9f) * 250;
        result_MouthL = (MouthL / trans_MouthL - 0.9f) * 250;
        result_MouthR = Mathf.Min(100, result_MouthR);
        result_MouthL = Mathf.Min(100, result_MouthL);
        // The lower side wins, so MouthUp rises only when both corners do.
        result_MouthUp = Mathf.Min(result_MouthR, result_MouthL);
        //计算眉毛抬起程度
        EyeBrowL = 100 * (float)Math.Sqrt(Math.Pow(face[37].x - (face[55].x + face[78].x) / 2f, 2) + Math.Pow(face[37].y - (face[55].y + face[78].y) / 2f, 2)) / trackResult.eye_dist;
        // Each brow value is the distance from landmark 37 (or 38) to the midpoint of 55 and 78
        // (or 58 and 79), as a percentage of eye_dist.
        EyeBrowR = 100 * (float)Math.Sqrt(Math.Pow(face[38].x - (face[58].x + face[79].x) / 2f, 2) + Math.Pow(face[38].y - (face[58].y + face[79].y) / 2f, 2)) / trackResult.eye_dist;
        trans_EyeBrowL = -31.7481f - 11.6867f / z
                         + 20.4550f * Mathf.Pow(z, -2)
                         + 2.0704f * Mathf.Sin(Roll)
                         - 9.3723f * Mathf.Sin(Pitch)
                         - 0.2115f * x
                         - 4.9341f * Mathf.Sin(Yaw)
                         + 70.8417f * Mathf.Cos(Pitch)
                         + 15.7345f * Mathf.Sin(Roll) * Mathf.Sin(Pitch)
                         - 2.7281f * Mathf.Sin(Roll) * x
                         - 8.1662f * Mathf.Sin(Pitch) * Mathf.Sin(Yaw);
        trans_EyeBrowR = 50.5639f
                         + 0.8878f * y
                         + 4.3348f * Mathf.Pow(z, -2)
                         - 3.5435f * Mathf.Sin(Pitch)
                         - 15.0992f * Mathf.Cos(Roll)
                         - 33.7572f * Mathf.Pow(z, -2) * Mathf.Sin(Pitch);
        // A ratio of 1 to the reference gives 10, and 1.2 gives 68. The bar averages both sides
        // and is capped at 100 from above only.
        result_EyeBrowL = (EyeBrowL / trans_EyeBrowL - 1) * 290 + 10;
        result_EyeBrowR = (EyeBrowR / trans_EyeBrowR - 1) * 290 + 10;
        result_EyeBrow_bar = (result_EyeBrowL + result_EyeBrowR) / 2;
        result_EyeBrow_bar = Mathf.Min(result_EyeBrow_bar, 100);

        Vector3[] result = new Vector3[3];
        result[0] = new Vector3(modify_Pitch * -1, modify_Yaw, modify_Roll);
        result[1] = new Vector3(Y, X, Z);

        //粒子
        result[2] = new Vector3(MouthOpen, modify_Eye, 0);

        return result;
    }
}
