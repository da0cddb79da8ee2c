/*
 * Each frame, sets an eye shader on the camera renderer and centres it on two tracked points of
 * face 0. A wide mouth opening plays the tongue animation and a sound once per opening. The ear
 * animation is restarted whenever it is not playing.
 */
using UnityEngine;

public class ChiHuaHua : MaskBase
{

	
	private Shader shaderMaxEye;
	
	private Animation chihuahuatongueAnim;
	private Animation chihuahuaearAnim;
	
	/// <summary>
	/// Latch that lets one wide opening play the tongue only once. It is cleared only after the
	/// clip ends and the mouth drops below 15.1.
	/// </summary>
	private bool isAniChihuahuaPlayed;
	
	public ChiHuaHua()
	{
		
	}
	
	void Awake()
	{
		shaderMaxEye = ResManager.Instance.ShaderMgr.LoadShader(ConfigRes.MaskItem.ChiHuaHua);
		isAniChihuahuaPlayed = false;
		GameObject chihuahuaear = ResManager.FindChild (this.transform, "jiwawaerduo_20160810_1");
		chihuahuaearAnim = chihuahuaear.GetComponent<Animation> ();

		GameObject chihuahuatongue = ResManager.FindChild (this.transform, "jiwawashetou");
		chihuahuatongueAnim = chihuahuatongue.GetComponent<Animation> ();
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		TrackerSDK.st_mobile_106_t faceResult = Masker.Instance.trackerData.GetFirstFaceResult();
		TrackerSDK.cv_pointf_t[] points_array = faceResult.points_array;
		// eye_dist is divided by 1000 to give the shader radius; for example, 80 gives 0.08.
		float eyeDist = faceResult.eye_dist / 1000f;
		// Point 105 of face 0 sets the left centre and point 104 sets the right centre.
		TrackerSDK.cv_pointf_t leftP = Masker.Instance.trackerData.getPoint(0, 105);
		TrackerSDK.cv_pointf_t rightP = Masker.Instance.trackerData.getPoint(0, 104);
		Renderer render = Masker.Instance.cameraRender;
		// The shader is reassigned every update, so it replaces any other shader on the shared
		// camera material while this mask updates.
		render.material.shader = shaderMaxEye;
		render.material.SetFloat("_Radius", eyeDist);
		render.material.SetFloat("_LeftCenterX", leftP.x);
		render.material.SetFloat("_LeftCenterY", leftP.y);
		render.material.SetFloat("_RightCenterX", rightP.x);
		render.material.SetFloat("_RightCenterY", rightP.y);
		
		Algorithm faceAlgorithm = Masker.Instance.algorithmData.FirstFaceAlgo;
		if (faceAlgorithm != null) {
			// Opening above 45.1 triggers the tongue. Re-arming needs the clip finished and the
			// mouth below 15.1, so values in between neither trigger nor re-arm.
			if (faceAlgorithm.MouthOpen > 45.1f &&
			    !chihuahuatongueAnim.isPlaying && !isAniChihuahuaPlayed) {
				chihuahuatongueAnim.Play ();
				PlayAudio(true, false);
				isAniChihuahuaPlayed = true;
			}
		}

		if ( !chihuahuatongueAnim.isPlaying&& faceAlgorithm != null) {
			if(faceAlgorithm.MouthOpen < 15.1f)
			{
				isAniChihuahuaPlayed = false;
			}
		}
		if (!chihuahuaearAnim.isPlaying) {
			chihuahuaearAnim.Play ();
		}
	}
	
	override public void ShowMask(bool bActive)
	{
		base.ShowMask(bActive);
		
		if(bActive)
		{
		}
		else
		{
			// Only the tongue is stopped here; the base has already deactivated the object.
			chihuahuatongueAnim.Stop();
		}
	}
}
