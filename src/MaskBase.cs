/*
 * Base component for face masks. InitResource finds the model's Animation, sets the show type from
 * the item's mask type, and creates the ModelState and FaceAction; OnUpdate needs it to have run
 * first. OnUpdate passes the first face's tracking result to FaceAction and poses the object from
 * algorithmData unless the type is FixPosition. ShowMask toggles the object, and on hide stops
 * audio, particles and animation through the resource managers. createState is a bit set tested
 * with masks.
 */
using UnityEngine;
using System;

public class MaskBase : MonoBehaviour
{
	public ConfigRes.MaskItem MaskItem {
		get {
			return maskitem;
		} 
		set {
			maskitem = value;
		}
	}

	public FaceType faceType
	{
		get
		{
			return facetype;
		}
		set
		{
			facetype = value;
		}
	}
	
	public ModelShowType modelShowType {
		get {
			return modelshowtype;
		} 
		set {
			modelshowtype = value;
		}
	}

	private ConfigRes.MaskItem maskitem;
	/// <summary>
	/// Records the name passed on the last play request, empty for the default clip; the hide path
	/// passes it back.
	/// </summary>
	private string lastAniPlay = null;
	private Animation modelAnimation = null;
	protected bool bShowMask =  false;
	private ModelShowType modelshowtype;

	protected ModelState modelState;
	protected FaceAction faceAction;
	protected FaceType facetype;

	public bool IsFaceMaskShow()
	{
		return bShowMask;
	}
	public bool IsControlByOthers()
	{
		// True whenever the CreateHide bit is set, whatever other bits createState holds.
		return (createState & CreateState.CreateHide) > 0;
	}

	public void SetControlByOthers(bool bControled)
	{
		if(bControled)
		{
			createState = createState  | CreateState.CreateHide;
		}
		else
		{
			// Clears only CreateHide and leaves other bits as they are.
			createState = createState & (~CreateState.CreateHide);
		}
	}
	public virtual bool InitResource()
	{
		if (modelAnimation == null) {
			modelAnimation = gameObject.GetComponentInChildren<Animation> ();			
		}

		// Casts the value from ConfigRes.GetMaskType straight to ModelShowType.
		modelShowType = (ModelShowType)(ConfigRes.GetMaskType (maskitem));
		// Calling InitResource again replaces both state objects, which discards pending timers
		// and gesture ranges.
		modelState = new ModelState ();
		modelState.Init ();

		faceAction = new FaceAction ();
		faceAction.Init ();		
		return true;
	}

	/// <summary>
	/// Starts as OnCreate. SetCreateState replaces every bit, while SetControlByOthers changes only
	/// CreateHide.
	/// </summary>
	protected CreateState createState = CreateState.OnCreate;

	protected bool bDealNodeHead = true;

	public virtual void ShowMask(bool bActive)
	{
		string maskItemName = ConfigRes.getMaskItemName (maskitem);
		Debug.Log (
			"MaskBase ShowMask bActive = " +
			bActive.ToString () + " maskitem = " + maskItemName);
		// Sets bShowMask before deactivating, so IsFaceMaskShow follows the last call.
		bShowMask = bActive;
		gameObject.SetActive (bActive);
		if (bActive) {
		} else {			
			// On hide, passes the item to the audio and particle managers with play false. Showing
			// starts nothing here; subclasses do that.
			ResManager.Instance.AudioMgr.Play (false, maskitem, gameObject.transform,false);
			ResManager.Instance.PartitleMgr.Play (false, maskitem , gameObject.transform, false);
			PlayAnimation (false, lastAniPlay, false);
		}
	}
	
	public virtual void OnUpdate()
	{
		TrackerSDK.st_mobile_106_t faceResult = Masker.Instance.trackerData.GetFirstFaceResult();
		faceAction.SetTrackResult(faceResult);
		UpdateModelTransform();
	}

	public virtual void PlayAnimation(bool bPlay,string aniname ="", bool bLoop = false,float time = 0f, float speed = 1.0f)
	{
		if (modelAnimation != null) {
			if (bPlay) {
				// A named clip takes speed and time when they are 0 or more. With the defaults 1
				// and 0, every call rewinds the clip to its start. CrossFade runs only if that
				// clip is not already playing. Without a name, Play runs only if nothing is
				// playing.
				if (aniname.Length > 0) {
					if(speed >= 0)
						modelAnimation [aniname].speed = speed;
					if(time >= 0)
						modelAnimation [aniname].time = time;
					if(!modelAnimation.IsPlaying(aniname))
					{
						modelAnimation.CrossFade(aniname);
					}					
				} else {
					if(!modelAnimation.isPlaying)
						modelAnimation.Play ();
				}
				// The wrap mode is set on the whole Animation after starting, and the name is
				// recorded even when empty.
				modelAnimation.wrapMode = (bLoop) ? WrapMode.Loop : WrapMode.Once;
				lastAniPlay = aniname;
			} else {
				modelAnimation.Stop ();
			}		
		} else {
			// A model without an Animation only logs an error; no exception is thrown.
			Debug.LogError ("PlayAnimation Faild " + ConfigRes.getMaskItemName(maskitem));
		}
	}
	public virtual void PlayAudio(bool bPlay, bool bloop = false)
	{
		ResManager.Instance.AudioMgr.Play (bPlay, maskitem, gameObject.transform,bloop);
	}
	public virtual void PlayPartitle (bool bPlay, bool bloop)
	{
		ResManager.Instance.PartitleMgr.Play (bPlay, maskitem, gameObject.transform,bloop);
	}
	public virtual void DealFaceMoveOpera()
	{
	}
	public virtual void DealMouthOpera()
	{
	}
	public virtual void DealEyeOpera()
	{
	}
	public virtual void UpdateModelTransform()
	{
		// DoubleFace uses pose index 1 and any other non-fixed type uses index 0. FixPosition
		// leaves the transform untouched.
		if (modelShowType != ModelShowType.FixPosition) {
			int index = 0;
			if (modelShowType == ModelShowType.DoubleFace) {
				index = 1;
			}

			Vector3 vModelPos = Masker.Instance.algorithmData.GetModelPosition(index);
			Vector3 vModelRot = Masker.Instance.algorithmData.GetModelRotation(index);
			gameObject.transform.position = vModelPos;
			gameObject.transform.rotation = Quaternion.Euler(vModelRot);
		}
	}
	public bool IsPlayingAnimation()
	{
		if (modelAnimation != null) {
			return modelAnimation.isPlaying;
		}
		return false;
	}

	public virtual void OnSwitchSound()
	{
		bool bMute = Masker.Instance.AudioMute;
		ResManager.Instance.AudioMgr.MuteSound(bMute);
	}
	public virtual void OnSwipeUp(){}
	
	public virtual void OnFaceCountChange()
	{
		int faceCount = Masker.Instance.trackerData.GetCurFaceCount();	
		// Only a count of zero triggers OnLostFace; other counts do nothing here.
		if(faceCount == 0)
		{
			OnLostFace();
		}
	}

	public virtual void OnLostFace()
	{
		Debug.Log("OnLostFace name = " + ConfigRes.getMaskItemName(MaskItem));
		// The null checks let this run before InitResource has created the state objects.
		if(modelState != null)
		{
			modelState.ReInit();
		}

		if(faceAction != null)
		{
			faceAction.ReInit();
		}
	}

	public void SetNeedDealNodeHead(bool bNeedDealNodeHead)
	{
		bDealNodeHead = bNeedDealNodeHead;
	}

	public void SetCreateState(CreateState state)
	{
		createState = state;
	}
	public bool IsModelPermanent()
	{
		return (createState & CreateState.CreatePermanent) > 0;
	}

	public virtual void OnExit()
	{
		Debug.Log("OnExit name = " + ConfigRes.getMaskItemName(MaskItem));
	}
	public virtual void Destroy(bool bClearAll)
	{
		Debug.Log("MaskBase DeleteModel maskitem = " + Enum.GetName(typeof(ConfigRes.MaskItem), maskitem));
		// GameObject.Destroy takes effect at the end of the frame, so the steps below still run on
		// this instance.
		GameObject.Destroy(gameObject);
		if (bClearAll) {
			// With bClearAll, ResManager also releases this item's resources. Unused assets are
			// unloaded in either case.
			ResManager.Instance.Destroy(maskitem);
		}
		
		Resources.UnloadUnusedAssets();
	}
}
