/*
 * Drives channels of a MegaMorph on this object from the first face's mouth, open and brow values
 * each update. Channels 1, 15 and 16 receive constants.
 */
using UnityEngine;

public class Face : MaskBase
{
	public Face()
	{
		
	}
	void Awake()
	{
	}
	
	public override void OnUpdate ()
	{
		base.OnUpdate();

		// The component is looked up every frame; without one, only the base update runs.
		MegaMorph morph = this.transform.GetComponent<MegaMorph>();
		if (morph != null) {
			Algorithm faceAlgorithm = Masker.Instance.algorithmData.FirstFaceAlgo;
			if (faceAlgorithm != null) {
				// One input feeds several channels through offsets. For example, result_MouthUp 30
				// gives channel 0 35, channel 2 49, channel 3 65 and channel 18 48.
				morph.SetPercent (0, 25 + faceAlgorithm.result_MouthUp / 3);
				morph.SetPercent (1, 25);
				morph.SetPercent (2, 70 - faceAlgorithm.result_MouthUp * 7 / 10);
				morph.SetPercent (3, 50 + faceAlgorithm.result_MouthUp / 2);
				morph.SetPercent (20, faceAlgorithm.MouthOpen);
				morph.SetPercent (8, faceAlgorithm.result_MouthR);
				morph.SetPercent (9, faceAlgorithm.result_MouthL);
				morph.SetPercent (10, faceAlgorithm.result_MouthR);
				morph.SetPercent (11, faceAlgorithm.result_MouthL);
				morph.SetPercent (18, 30 + faceAlgorithm.result_MouthUp * 3 / 5);
				morph.SetPercent (15, 10);
				morph.SetPercent (16, 60);
				morph.SetPercent (4, (faceAlgorithm.result_EyeBrowL + faceAlgorithm.result_EyeBrowR) / 2);
			}
		}
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask (bActive);
		if (bActive) {

		}
	}
}
