/*
 * Shows the model with looped audio for a window of its clip length plus 1.5 seconds, then hides
 * it and clears the timer. The next OnUpdate starts a new window, so the cycle repeats while
 * OnUpdate is called.
 */
using UnityEngine;

public class Demonhand : MaskBase
{
	private Animation aniPlay;
	private float aniTime;
	private string stranipaly = "aniplay";
	public Demonhand()
	{
		
	}
	void Awake()
	{
		aniPlay = this.gameObject.GetComponentInChildren<Animation> ();
		aniTime = aniPlay.clip.length;
	}
	
	// Update is called once per frame
	public override void OnUpdate ()
	{
		base.OnUpdate();	
		
		if(!modelState.IsModelTimerStart(stranipaly))
		{
			gameObject.SetActive(true);
			PlayAudio(true, true);
			bShowMask = true;
			// The deadline is absolute game time; a 2 s clip started at Time.time 10 expires at
			// 13.5.
			modelState.AddModelWaitTime(stranipaly, Time.time + aniTime+1.5f);
		}
		
		if(modelState.IsModelTimerStart(stranipaly) && modelState.IsModelTimeOut(stranipaly))
		{
			gameObject.SetActive(false);
			bShowMask = false;
			modelState.DeleteModelWaitTime(stranipaly);
		}
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		if(bActive) 
		{
			Debug.Log("ShowMask Demonhand true");
			// Showing arms the timer directly, so the first OnUpdate skips the restart branch and
			// does not start audio a second time.
			modelState.AddModelWaitTime(stranipaly, Time.time + aniTime+1.5f);
		}
		else
		{

		}
		
		PlayAudio (bActive, true);
		
		
		
	}
}
