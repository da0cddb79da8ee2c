/*
 * Detects head shakes and nods from yaw and pitch ranges that widen with each result passed to
 * SetTrackResult before a check. Init must run first, because it creates the ModelState that times
 * shakes. A shake must complete within 3 seconds of the first new yaw minimum; a nod has no time
 * limit. A detected gesture resets only its own range.
 */
using UnityEngine;
using System;

public class FaceAction
{
	private const string strShakeHeadTimer = "ShakeHeadTimer";
	private float minYaw = 0;
	private float maxYaw = 0;
	private float minPitch = 0;
	private float maxPitch = 0;
	private ModelState stateAction;
	TrackerSDK.st_mobile_106_t trackResult; 
	public FaceAction()
	{
	}

	public void Init()
	{
		ReInit();
		stateAction = new ModelState();
		stateAction.Init();
	}

	public void SetTrackResult(TrackerSDK.st_mobile_106_t result)
	{
		trackResult = result;
	}
	
	public void OnShakeHead()
	{
		minYaw = 0;
		maxYaw = 0;
		stateAction.DeleteModelWaitTime(strShakeHeadTimer);
	}
	public void OnNodHead()
	{
		minPitch = 0;
		maxPitch = 0;
	}

	public void ReInit()
	{
		minYaw = 0;
		maxYaw = 0;
		minPitch = 0;
		maxPitch = 0;
	}
	public bool CheckShakeHead()
	{
		if(trackResult.yaw < minYaw)
		{
			minYaw = trackResult.yaw;
			if(!stateAction.IsModelTimerStart(strShakeHeadTimer))
			{
				stateAction.AddModelWaitTime(strShakeHeadTimer, Time.time + 3);
			}
		}
		
		if(trackResult.yaw > maxYaw)
		{
			maxYaw = trackResult.yaw;
		}

		// For example, yaw moving from -10 to 15 gives a range of 25, which is over 22, with max
		// above 5 and min below -5. Inside the 3-second window this returns true.
		if(Math.Abs(maxYaw - minYaw ) > 22 && maxYaw > 5 && minYaw < -5 && stateAction.IsModelTimerStart(strShakeHeadTimer) && !stateAction.IsModelTimeOut(strShakeHeadTimer))
		{
			OnShakeHead();
			return true;
		}
		// When the window expires, the yaw range and timer reset, so a slow shake starts over.
		if(stateAction.IsModelTimerStart(strShakeHeadTimer) && stateAction.IsModelTimeOut(strShakeHeadTimer))
		{
			OnShakeHead(); 

		}	
		return false;

	}

	public bool CheckNodHead()
	{
		if(trackResult.pitch < minPitch)
		{
			minPitch = trackResult.pitch;
		}
		
		if(trackResult.pitch > maxPitch)
		{
			maxPitch = trackResult.pitch;
		}

		
		// Ranges start at 0, so pitch from -6 to 11 counts as a nod. A single pitch of 17 from
		// rest also counts.
		if(Math.Abs(maxPitch - minPitch) > 16 )
		{
			OnNodHead();
			return true;
		}
		return false;		
	}
}
