/*
 * Caches shaders that Shader.Find locates by name, and resolves a mask item's shader name through
 * ConfigRes. Only found shaders are cached, so a missing name is searched again on each call. Init
 * must run first to create the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderLoader
{
    private Dictionary<string, Shader> resMaskShader;
    private Shader shaderDefault;

    public ShaderLoader()
    {
    }

    public void Init()
    {
        resMaskShader = new Dictionary<string, Shader>();
    }

    public Shader LoadShader(string name)
    {
        Shader shader = null;

        if (!resMaskShader.TryGetValue(name, out shader))
        {
            shader = Shader.Find(name);
            if (shader != null)
            {
                resMaskShader.Add(name, shader);
            }
        }

        return shader;

    }

    public Shader LoadShader(ConfigRes.MaskItem item)
    {
        string strshader = ConfigRes.GetMaskShader(item);
        return LoadShader(strshader);
    }


    public Shader FindShader(string name)
    {
        Shader shader = null;

        if (!resMaskShader.TryGetValue(name, out shader))
        {
            shader = LoadShader(name);
        }

        return shader; 
    }

    /// <summary>
    /// Looked up once and kept after it is found; stays null and is retried while the shader cannot
    /// be found.
    /// </summary>
    public Shader GetShaderDefault()
    {
        if (shaderDefault == null)
        {
            shaderDefault = Shader.Find("Custom/Bright Filter");
        }

        return shaderDefault;
    }
};
