/*
 * Passes the show flag to the base, to the model's default animation looped, and to looped audio,
 * so one call starts or stops all three.
 */
using UnityEngine;

public class Bird : MaskBase
{
	public Bird()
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
		PlayAnimation(bActive, string.Empty, true);
		PlayAudio(bActive, true);
	}
}
