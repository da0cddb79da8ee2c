/*
 * When shown, finds the object named 3DCamera and passes a tint with alpha 0.05 to its
 * ColorBrightFilter. A missing object or component is skipped without error. Hiding runs only the
 * base.
 */
using UnityEngine;

public class Empty : MaskBase
{


	public Empty()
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


		if (bActive) {
			GameObject cameraObj = GameObject.Find("3DCamera");
			if (cameraObj != null) {
				ColorBrightFilter colorFliter = cameraObj.transform.GetComponent<ColorBrightFilter>();
				if (colorFliter != null) {
					colorFliter.updateColor(new Color(245/255f, 212/255f, 217/255f, 0.05f));
				}
			}
		} else {

		}

	}
}
