/*
 * Builds width times height grey noise pixels, each pixel having equal random RGBA bytes.
 */
using UnityEngine;

public static class Noise {

	public static Color32[] GenerateWhiteNoise (int width, int height) {
		Color32[] texture = new Color32[width * height];
		for (int i = 0; i < texture.Length; i++) {
			float sample = Random.value;
			// Random.value lies in [0,1], so v spans 0 to 255.
			byte v = (byte)(sample * 255f);
			texture[i] = new Color32(v, v, v, v);
		}
		return texture;
	}
}
