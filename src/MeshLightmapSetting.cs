/*
 * Copies a Renderer's lightmap index and scale-offset into serialized fields via SaveSettings, and
 * writes them back via LoadSettings, which Start calls.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class MeshLightmapSetting : MonoBehaviour
{
    public int lightmapIndex;
    public Vector4 lightmapScaleOffset;

    public void SaveSettings()
    {
        Renderer renderer = GetComponent<Renderer>();
        lightmapIndex = renderer.lightmapIndex;
        lightmapScaleOffset = renderer.lightmapScaleOffset;
    }

    public void LoadSettings()
    {
        Renderer renderer = GetComponent<Renderer>();
        renderer.lightmapIndex = lightmapIndex;
        renderer.lightmapScaleOffset = lightmapScaleOffset;
    }

    void Start()
    {
        LoadSettings();
        if (Application.isPlaying)
        {
            // After the values are applied, play mode removes the component, while in edit mode it
            // stays.
            Destroy(this);
        }
    }
}
