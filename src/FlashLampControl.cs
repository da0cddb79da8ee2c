/*
 * Spawns one of three flash prefabs from Resources at a random point within ±0.28 by ±0.53 at
 * depth 0.99. Spawns come at random intervals of 0.1 to 0.5 seconds, and each clone is destroyed
 * when its clip ends.
 */
using UnityEngine;

public class FlashLampControl : MonoBehaviour
{
	private float timeDelta;
	private float randomTime = 2f;

	private GameObject[] flashObj;

	private float RangeX = 0.28f;
	private float RangeY = 0.53f;
	private float PosZ = 0.99f;
	// Use this for initialization
	void Start ()
	{
		flashObj = new GameObject[3];
		flashObj [0] = Resources.Load ("Effect/FlashLampSmall") as GameObject;
		flashObj [1] = Resources.Load ("Effect/FlashLampMid") as GameObject;
		flashObj [2] = Resources.Load ("Effect/FlashLamp") as GameObject;
		
		randomTime = 0.1f;
	}
	
	void CreateFlash ()
	{
		// Unity's integer Range excludes the maximum, so the index is 0, 1 or 2, matching the
		// three prefabs.
		int index = UnityEngine.Random.Range (0, 3);
		float posX = UnityEngine.Random.Range (-RangeX, RangeX);
		float posY = UnityEngine.Random.Range (-RangeY, RangeY);
		Vector3 vPos = new Vector3 (posX, posY, PosZ);
		GameObject clone = Instantiate (flashObj [index], vPos, Quaternion.Euler (Vector3.zero)) as GameObject;
		Animation anim = clone.GetComponent<Animation> ();
		// Each prefab must carry an Animation with a clip, because its length sets the clone's
		// lifetime.
		Destroy (clone, anim.clip.length);
		randomTime = UnityEngine.Random.Range (0.1f, 0.5f);
	}

	// Update is called once per frame
	void Update ()
	{
		timeDelta += Time.deltaTime;
		// Frame time accumulates until it reaches the current interval. The first flash comes
		// after the 0.1 s set in Start.
		if (timeDelta >= randomTime) {
			timeDelta = 0;
			CreateFlash ();
		}
	}
}
