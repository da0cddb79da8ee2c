/*
 * Passes the show flag to the base, to the model's default animation played once, and to looped
 * audio.
 */
using UnityEngine;

public class FeatherMask : MaskBase
{
	public FeatherMask()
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
		base.ShowMask (bActive);
		
		if(bActive) {

		}		
		PlayAnimation(bActive, string.Empty, false);
		PlayAudio (bActive, true);
	}
}
