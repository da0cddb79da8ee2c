using UnityEngine;

// The scene as Unity loads it: the objects the scripts look up by name, with their inspector values.
public static class Scene
{
    public static void Load()
    {
        Player.Reset();
        GameObject plane = new GameObject("Plane");
        Renderer planeRenderer = plane.AddComponent<Renderer>();
        planeRenderer.material = new Material(Shader.Find("Custom/Bright Filter"));
        plane.transform.localScale = new Vector3(116, -87.22f, 1);
        new GameObject("FaceMask");
        new GameObject("FaceMask2");
        new GameObject("Canvas");
        new GameObject("DirectionalLight").AddComponent<Light>();
        new GameObject("Audio");

        // Awake runs once the whole scene is there, with the inspector values set.
        GameObject camera = new GameObject("3DCamera");
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        camera.AddComponent<TrackerSDK>();
        ColorBrightFilter filter = camera.AddComponent<ColorBrightFilter>();
        filter.brightFilter = new Material(Shader.Find("Custom/Bright Filter"));
        filter.colorFilter = new Material(Shader.Find("Custom/Color Filter"));
        Masker masker = camera.AddComponent<Masker>();
        masker.plane = plane;
        masker.render = planeRenderer;
        new GameObject("Record").AddComponent<Record>().m_watermark = Watermark();
        camera.SetActive(true);
    }

    // A small white mark, half transparent.
    static Texture2D Watermark()
    {
        Texture2D mark = new Texture2D(48, 16);
        for (int y = 0; y < mark.height; y++)
        {
            for (int x = 0; x < mark.width; x++)
            {
                mark.SetPixel(x, y, new Color(1, 1, 1, 0.5f));
            }
        }
        mark.Apply();
        return mark;
    }
}
