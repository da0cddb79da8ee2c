/*
 * On show, starts non-looping audio only if the named audio child is not already playing, so
 * showing again does not restart a sound in progress. Hiding passes false to PlayAudio.
 */
using UnityEngine;

public class FloralHoop2 : MaskBase
{

	
	public FloralHoop2()
	{
		
	}
	
	
	void Awake()
	{
	}
	
	public override void OnUpdate ()
	{
		base.OnUpdate ();
		
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		
		if(bActive)
		{
			bool bPlay = true;
			// The child name comes from the FloralHoop item, not from this object's own MaskItem.
			string audioName = AudioManager.GetAudioObjectName(ConfigRes.MaskItem.FloralHoop);
			GameObject obj = ResManager.FindChild(transform, audioName);
			if (obj != null)
			{
				AudioSource sound = obj.GetComponent<AudioSource>();
				if (sound != null && 
				    sound.isPlaying)
				{
					bPlay = false;
				}
			}  
			if (bPlay)
			{
				PlayAudio(true, false);
			}
		}
		else
		{
			PlayAudio(false, false);
		}
	}
}
