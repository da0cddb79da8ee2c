/*
 * Turns off a bone's DynamicBone and plays the default animation while y of the third entry in the
 * first face's calculated result is below 59, and turns it back on otherwise. Tracks the first
 * face's yaw range and starts the particle system once it spreads over 25. ShowMask sets the
 * camera shader and color.
 */
using UnityEngine;
using System;

public class Flower : MaskBase
{
	private GameObject flowerBoneOn;
	private ParticleSystem flowerPS;
	private float minYaw = 0;
	private float maxYaw = 0;

	
	public Flower()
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
		
		Vector3[] rotationList = Masker.Instance.algorithmData.GetFirstCalResult();
		Vector3 vRotation = rotationList [2];
		if(vRotation.y < 59)
		{
			// GetComponent runs on every call, so Bone016 must carry a DynamicBone.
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
		TrackerSDK.st_mobile_106_t faceResult = Masker.Instance.trackerData.GetFirstFaceResult();
		// The range starts at 0 and only widens; yaw -12 followed by 14 gives 26, which starts the
		// particles.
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
		
		// After a trigger the range is cleared, so the next burst needs another swing of over 25.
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
			Renderer render = Masker.Instance.cameraRender;
			render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Flower);
			render.material.SetColor("_ColorRGB", new Color(245/255f, 212/255f, 217/255f, 1f));
		}
	}
}
