/*
 * Runs a particle system and its sound from the first face's mouth. It starts when the opening
 * exceeds 45.1 and stops below 10; between those values the current state is kept.
 */
using UnityEngine;

public class Helmet : MaskBase
{
	private ParticleSystem helmetPS;
	
	
	public Helmet()
	{
		
	}
	
	void Awake()
	{
		helmetPS = transform.GetComponentInChildren<ParticleSystem> ();
	}
	
	// Update is called once per frame
	public override void OnUpdate ()
	{
		base.OnUpdate();
		
		Algorithm faceAlgorithm = Masker.Instance.algorithmData.FirstFaceAlgo;
		
		if (helmetPS.isPlaying)
		{
			// Without algorithm data neither branch fires, so the particles keep their current
			// state.
			if (faceAlgorithm != null && faceAlgorithm.MouthOpen < 10f) 
			{
				helmetPS.Stop ();
				PlayAudio (false, false);
			}
		}
		else
		{
			if (faceAlgorithm != null && faceAlgorithm.MouthOpen > 45.1f) 
			{
				helmetPS.Play ();
				PlayAudio (true, false);
			}
		}
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		
		if(bActive) {
			// Emit(0) emits no particles.
			helmetPS.Emit(0);
		}
		else
		{
			PlayAudio (bActive, false);
		}
	}
}
