/*
 * Smooths a stream of rotation and position readings with an adaptive blend that weights the new
 * reading by how far it is from the stored estimate, damping small jitter and following large
 * jumps quickly. ReInit clears the state so that the next CalFiltering call seeds the position
 * from the reading.
 */
using UnityEngine;

public class FilteringAlgo
{
  public float Z_Bar;
  public float X_Bar;
  public float Y_Bar;
  public float pitch_Bar;
  public float roll_Bar;
  public float yaw_Bar;


  public FilteringAlgo()
  {
  }

  //初始化
  public void ReInit()
  {
    Z_Bar = 0;
    X_Bar = 0;
    Y_Bar = 0;
    pitch_Bar = 0;
    roll_Bar = 0;
    yaw_Bar = 0;
  }

  public void CalFiltering(Vector3[] calculateResult)
  {
    // While all three position estimates are zero, the call only seeds the position from element
    // 1, and the rotation starts blending on the next call.
    if (Z_Bar == 0 && X_Bar == 0 && Y_Bar == 0)
    {
      Z_Bar = calculateResult[1].z;
      X_Bar = calculateResult[1].x;
      Y_Bar = calculateResult[1].y;
    }
    else
    {
      // The new reading gets weight d/(d+1.92), where d is the gap: d=0 keeps the old value, and
      // d=1.92 lands halfway.
      pitch_Bar = pitch_Bar * 1.92f / (System.Math.Abs(pitch_Bar - calculateResult[0].x) + 1.92f) + calculateResult[0].x * System.Math.Abs(pitch_Bar - calculateResult[0].x) / (System.Math.Abs(pitch_Bar - calculateResult[0].x) + 1.92f);
      yaw_Bar = yaw_Bar * 1.92f / (System.Math.Abs(yaw_Bar - calculateResult[0].y) + 1.92f) + calculateResult[0].y * System.Math.Abs(yaw_Bar - calculateResult[0].y) / (System.Math.Abs(yaw_Bar - calculateResult[0].y) + 1.92f);
      roll_Bar = roll_Bar * 1.92f / (System.Math.Abs(roll_Bar - calculateResult[0].z) + 1.92f) + calculateResult[0].z * System.Math.Abs(roll_Bar - calculateResult[0].z) / (System.Math.Abs(roll_Bar - calculateResult[0].z) + 1.92f);
      // The gap is scaled by element 2's y before weighting, so that factor sets how responsive
      // the position is.
      X_Bar = X_Bar * (1.32f / (System.Math.Abs(X_Bar - calculateResult[1].x) * calculateResult[2].y + 1.32f)) + calculateResult[1].x * (System.Math.Abs(X_Bar - calculateResult[1].x) * calculateResult[2].y / (System.Math.Abs(X_Bar - calculateResult[1].x) * calculateResult[2].y + 1.32f));
      Y_Bar = Y_Bar * (1.76f / (System.Math.Abs(Y_Bar - calculateResult[1].y) * calculateResult[2].y + 1.76f)) + calculateResult[1].y * (System.Math.Abs(Y_Bar - calculateResult[1].y) * calculateResult[2].y / (System.Math.Abs(Y_Bar - calculateResult[1].y) * calculateResult[2].y + 1.76f));
      // Z uses the gap relative to Z_Bar, so a 6.6% jump lands halfway.
      Z_Bar = Z_Bar * (0.066f / (System.Math.Abs(Z_Bar - calculateResult[1].z) / Z_Bar + 0.066f)) + calculateResult[1].z * (System.Math.Abs(Z_Bar - calculateResult[1].z) / Z_Bar / (System.Math.Abs(Z_Bar - calculateResult[1].z) / Z_Bar + 0.066f));
    }
  }
}
