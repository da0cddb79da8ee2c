/*
 * OnUpdate is overridden empty, so the base never moves the object with the face or passes
 * tracking results to FaceAction. Show and lost-face handling fall through to the base.
 */
using UnityEngine;

public class EmoParticle : MaskBase
{
		
	public EmoParticle()
	{
		
	}
	void Awake()
	{
		
	}
	
	// Update is called once per frame
	public override void OnUpdate ()
	{
		
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		
		if(bActive) 
		{
		}
	}
	
	public override void OnLostFace()
	{
		base.OnLostFace();
	}
}
