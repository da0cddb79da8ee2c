/*
 * Tilting the first face's head more than 15 in pitch toggles a mask child through two phases. One
 * phase turns the lights on and calls rotateMask(1) with a closing sound. The other turns the
 * lights off and calls rotateMask(2) with an opening sound. ShowMask sets the camera renderer's
 * shader and _ColorRGB on show, and clears the toggle on hide.
 */
using UnityEngine;
using System;

public class Astronaut : MaskBase
{
	private GameObject lightLeft;
	private GameObject lightRight;
	private GameObject glassMask;
	private AstronautControl maskCtrl;

	private bool isAnimationPlaying;
	/// <summary>
	/// Holds 0 or 1. With 0 the next trigger runs the lights-on, rotateMask(1) phase; with 1 it
	/// runs the lights-off, rotateMask(2) phase.
	/// </summary>
	private int isAstronautMaskClose;
	private AudioSource audioOpen;
	private AudioSource audioClose;
	private string musicOpen = "astronautopen";
	private string musicClose = "astronautclose";
	public Astronaut()
	{
		
	}
	void Awake()
	{
		lightLeft = ResManager.FindChild (this.transform, "lightLeft");
		lightRight = ResManager.FindChild (this.transform,"lightRight");
		glassMask = ResManager.FindChild (this.transform, "Mask");
		maskCtrl = glassMask.GetComponentInChildren<AstronautControl>();

	}
	
	public override void OnUpdate()
	{
		base.OnUpdate ();
		// Both starting a phase and finishing it sit inside this check. If the head returns level
		// mid-phase, the phase stays pending until the head is tilted past 15 again.
		if (Math.Abs (Masker.Instance.trackerData.GetFirstFaceResult ().pitch) > 15) {
			if (isAstronautMaskClose == 0) {
				if (!isAnimationPlaying) {
					lightLeft.SetActive (true);
					lightRight.SetActive (true);
					maskCtrl.rotateMask (1);
					audioClose = ResManager.Instance.AudioMgr.Play (true, musicClose, gameObject.transform, false);
					isAnimationPlaying = true;
				} else if (audioClose != null && !audioClose.isPlaying) {
					isAnimationPlaying = false;
					isAstronautMaskClose =1;
				}
			} else {
				if (!isAnimationPlaying) {
					lightLeft.SetActive (false);
					lightRight.SetActive (false);
					maskCtrl.rotateMask (2);
					audioOpen = ResManager.Instance.AudioMgr.Play (true, musicOpen, gameObject.transform, false);
					isAnimationPlaying = true;
				} else if (audioOpen != null && !audioOpen.isPlaying) {
					isAnimationPlaying = false;
					isAstronautMaskClose = 0;
				}
			}

		}


	}

	public override void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		if(bActive)
		{
			Renderer render = Masker.Instance.cameraRender;
			render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.Astronaut);
			render.material.SetColor("_ColorRGB", new Color(135/255f,206/255f,250/255f, 1f));
		}
		else
		{
			// Hiding resets the toggle, so the next show begins at state 0 even if a phase was
			// running.
			isAnimationPlaying = false;
			isAstronautMaskClose = 0;
		}
	}
}
