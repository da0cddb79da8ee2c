/*
 * Applies the same bone toggle and yaw-swing particle trigger as for the first face, but reads the
 * second face's calculated result and track result. Showing sets no shader.
 */
using UnityEngine;
using System;

public class Flower2 : MaskBase
{
	private GameObject flowerBoneOn;
	private ParticleSystem flowerPS;
	private float minYaw = 0;
	private float maxYaw = 0;
	
	
	public Flower2()
	{
		
	}
	void Awake()
	{
		flowerBoneOn = ResManager.FindChild(this.transform, "Bone016");
		
		GameObject flowerPSO = ResManager.FindChild(this.transform, "Particle System");
		flowerPS = flowerPSO.GetComponent<ParticleSystem>();
	}
	public override void OnUpdate ()
	{
		base.OnUpdate();
		
		// The bone toggle uses y of the third entry in the second face's calculated result.
		Vector3[] rotationList = Masker.Instance.algorithmData.GetSecondCalResult();
		Vector3 vRotation = rotationList [2];
		if(vRotation.y < 59)
		{
			if (flowerBoneOn.GetComponent<DynamicBone>().enabled)
				flowerBoneOn.GetComponent<DynamicBone>().enabled = false;
			
			PlayAnimation(true, string.Empty, false);
		}
		else
		{
			if (!flowerBoneOn.GetComponent<DynamicBone>().enabled)
				flowerBoneOn.GetComponent<DynamicBone>().enabled = true;
		}
		
		// checkt yaw
		TrackerSDK.st_mobile_106_t faceResult = Masker.Instance.trackerData.GetSecondFaceResult();
		// The range starts at 0 and only widens; yaw -10 followed by 16 gives 26, which starts the
		// particles, and the range is then cleared.
		if(faceResult.yaw < minYaw)
		{
			minYaw = faceResult.yaw;
		}
		
		if(faceResult.yaw > maxYaw)
		{
			maxYaw = faceResult.yaw;
		}
		
		if(Math.Abs(maxYaw - minYaw) > 25)
		{
			if(!flowerPS.isPlaying)
				flowerPS.Play();
		}
		
		if(Math.Abs(maxYaw - minYaw) > 25 && flowerPS.isPlaying)
		{
			minYaw = 0;
			maxYaw = 0;
		}
		
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		if(bActive) {

		}
	}

}
