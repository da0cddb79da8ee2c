using UnityEngine;

public class AnimeHairGirl : MaskBase
{
 
	
	public AnimeHairGirl()
	{
		
	}
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		PlayAudio (bActive,true);
	}
}
