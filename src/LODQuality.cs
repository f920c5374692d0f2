/*
 * At Start, caps the maximum LOD of the shader on this object's shared material according to the
 * GPU quality setting, and records the cap in m_CurrentLOD.
 */
using UnityEngine;

public class LODQuality : MonoBehaviour
{

    public int m_CurrentLOD;

    void Start()
    {
        // Same caps as QualityManager.SetShaderLevel: high 300, medium 200, low 100.
        if (QualityManager.Instance.CurrentGPUQuality == QualityManager.GPUQualitySet.highQuality)
        {
            SetLOD(300);
        }
        if (QualityManager.Instance.CurrentGPUQuality == QualityManager.GPUQualitySet.mediumQuality)
        {
            SetLOD(200);
        }
        if (QualityManager.Instance.CurrentGPUQuality == QualityManager.GPUQualitySet.lowQuality)
        {
            SetLOD(100);
        }
    }

    public void SetLOD(int LOD)
    {
        // maximumLOD belongs to the shader, so the cap reaches every material that uses this
        // shader.
        this.renderer.sharedMaterial.shader.maximumLOD = LOD;
        m_CurrentLOD = LOD;

	}
}
