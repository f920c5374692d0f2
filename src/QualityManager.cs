/*
 * Holds CPU and GPU quality tiers on a scene-wide singleton and pushes them into Unity's
 * QualitySettings and into shader LOD caps. Quality settings are applied only when the GPU tier is
 * assigned, and they use whichever of the two tiers is lower. Shader LODs change only through
 * SetShaderLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    public enum CPUQualitySet
    {
        lowQuality = 0,
        mediumQuality,
        highQuality,
    }

    public enum GPUQualitySet
    {
        lowQuality = 0,
        mediumQuality,
        highQuality,
    }

    /// <summary>
    /// Awake overwrites this with true, so the Inspector value does not survive into play.
    /// </summary>
    public bool mApplySizeToText = false;

    public List<Shader> m_ShaderList = new List<Shader>();

    private CPUQualitySet mCurrentCPUQuality;
    private GPUQualitySet mCurrentGPUQuality;
    private float mTimeProcess;

    /// <summary>
    /// Stores the tier only. It takes effect at the next CurrentGPUQuality assignment, so set it
    /// first.
    /// </summary>
    public CPUQualitySet CurrentCPUQuality
    {
        set { mCurrentCPUQuality = value; }
        get { return mCurrentCPUQuality; }
    }

    public GPUQualitySet CurrentGPUQuality
    {
        set
        {
            mCurrentGPUQuality = value;
            // The Unity level is the lower tier's index plus one: CPU high (2) with GPU medium (1)
            // gives level 2.
            QualitySettings.SetQualityLevel(Mathf.Min((int)mCurrentCPUQuality,
                (int)mCurrentGPUQuality) + 1);
            switch (mCurrentCPUQuality) {
                case CPUQualitySet.lowQuality:
                    QualitySettings.maxQueuedFrames = 0;
                    break;
                case CPUQualitySet.mediumQuality:
                    QualitySettings.maxQueuedFrames = 0;
                    break;
                case CPUQualitySet.highQuality:
                    QualitySettings.maxQueuedFrames = 0;
                    break;
            }
        }
        get { return mCurrentGPUQuality; }
    }

    public float TimeProcess
    {
        set { mTimeProcess = value; }
        get { return mTimeProcess; }
    }

    /// <summary>
    /// Null until Awake runs. If several instances exist, the last one to wake wins.
    /// </summary>
    private static QualityManager instance;

    public static QualityManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        mApplySizeToText = true;
    }

    //Get shaders in the shader list and change their quality
    public void SetShaderLevel()
    {
        int LevelQuality = 0;
        // Reads the stored GPU tier, so call this after setting CurrentGPUQuality. The CPU tier
        // plays no part here.
        switch (mCurrentGPUQuality)
        {
            case GPUQualitySet.lowQuality:
                LevelQuality = 100;
                break;
            case GPUQualitySet.mediumQuality:
                LevelQuality = 200;
                break;
            case GPUQualitySet.highQuality:
                LevelQuality = 300;
                break;
        }
        foreach (Shader shader in m_ShaderList)
            shader.maximumLOD = LevelQuality;
    }
    
    /// <summary>
    /// Applies the given value to every shader in the list, bypassing the tier mapping.
    /// </summary>
    public void SetShaderLevel(int i_Level)
    {
        foreach (Shader shader in m_ShaderList)
            shader.maximumLOD = i_Level;
    }
}
