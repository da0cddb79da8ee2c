/*
 * On show, sets this item's shader and a fixed _ColorRGB on the camera renderer. On both show and
 * hide, passes the flag to non-looping audio. Hiding leaves the shader unchanged.
 */
using UnityEngine;

public class FloralHoop : MaskBase
{
	public FloralHoop()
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
			Renderer render = Masker.Instance.cameraRender;
			render.material.shader = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.FloralHoop);
			render.material.SetColor("_ColorRGB", new Color(245/255f, 212/255f, 217/255f, 1f));
		}
		PlayAudio (bActive,false);
	}
}
