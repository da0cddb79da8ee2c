/*
 * On show, sets this item's shader and a fixed _ColorRGB on the camera renderer. On both show and
 * hide, passes the flag to looped audio. Hiding leaves the camera shader unchanged.
 */
using UnityEngine;

public class DaredEvil : MaskBase
{
	// Use this for initialization
	public DaredEvil()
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
			render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.DaredEvil);
			render.material.SetColor("_ColorRGB", new Color(189/255f,189/255f,189/255f, 1f));
						
		}
		



		PlayAudio (bActive, true);
	}
}
