/*
 * On show, sets this item's shader on the camera renderer. On both show and hide, passes the flag
 * to non-looping audio and calls ShowLight(false). OnExit adds nothing to the base.
 */
using UnityEngine;

public class FrenchMan : MaskBase
{
	
	public FrenchMan()
	{
		
	}
	
	
	void Awake()
	{
	}
	
	// Update is called once per frame
	public override void OnUpdate ()
	{
		base.OnUpdate();	
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		
		if(bActive)
		{
			Renderer render = Masker.Instance.cameraRender;
			render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.FrenchMan);
		}
		
		
		PlayAudio (bActive, false);
		
		ResManager.Instance.ShowLight(false);
	}
	
	public override void OnExit()
	{
		base.OnExit();
	}
}
