/*
 * Adds face-size estimates from the first face's tracked points to MaskBase. GetEyeMaxDis divides
 * points 52 and 61 by the image size, flips y when the camera is not the front one, and returns
 * the distance between them. Face width and height are that distance times 1.3 and 2.
 */
using UnityEngine;

public class MagicMaskBase : MaskBase
{
	public MagicMaskBase()
	{
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
	}

	public float  GetEyeDistance()
	{
		return Masker.Instance.trackerData.GetFirstFaceResult().eye_dist;
	}

	private float GetEyeMaxDis()
	{
		TrackerSDK.st_mobile_106_t faceResult = Masker.Instance.trackerData.GetFirstFaceResult();
		TrackerSDK.cv_pointf_t[] points_array = faceResult.points_array;
		float x1 = points_array [52].x / ConfigRes.ImageWidth;
		float y1 = points_array [52].y / ConfigRes.ImageHeigth;
		
		float x2 = points_array [61].x / ConfigRes.ImageWidth;
		float y2 = points_array [61].y / ConfigRes.ImageHeigth;
		
		if(!Masker.Instance.IsCurCameraFront())
		{
			y1 = 1 - y1;
			y2 = 1 - y2;
		}
		
		// Normalized points (0.4, 0.5) and (0.6, 0.5) give 0.2, so GetFaceWidth returns 0.26 and
		// GetFaceHeigth returns 0.4.
		float eyeDist = Mathf.Sqrt (Mathf.Pow (x1 - x2, 2) + Mathf.Pow (y1 - y2, 2));

		return eyeDist;
	}

	public float  GetFaceWidth()
	{
		float eyeDist = GetEyeMaxDis();
		return eyeDist * 1.3f;
	}

	public float  GetFaceHeigth()
	{
		float eyeDist = GetEyeMaxDis();
		return eyeDist * 2.0f;
	}
}
