using UnityEngine;

public class FixAstronautMask : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, 180, 180);
	}

}
