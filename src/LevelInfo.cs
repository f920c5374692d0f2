/*
 * Inspector-set parameters for one level: enemy spawn and wait timing, end distance, reward,
 * pattern prefabs and enemy range configs; the component itself runs no logic.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelInfo : MonoBehaviour
{
    [System.Serializable]
    public class RewardInfo
    {
        public int m_CoinsWin;
        public float m_PerCentTotalLifeRestore;
    }
 
    [System.Serializable]
    public class RangeConfig
    {
        /// <summary>
        /// Integer range values set in the inspector or by the array constructor, which stores the
        /// caller's array reference.
        /// </summary>
        public int[] m_Range;

        public RangeConfig()
        { }

        public RangeConfig(int[] i_ArrayConf)
        { 
            m_Range = i_ArrayConf;
        }
    }
    /// <summary>
    /// Lower and upper bounds for spawn timing, both 0.5 by default.
    /// </summary>
    public float m_TimeMinSpawnEnemy = 0.5f;
    public float m_TimeMaxSpawnEnemy = 0.5f;

    public int m_FrequenceMinWait = 1;
    public int m_FrequenceMaxWait = 1;
    public float m_TimeToWait = 0.5f;

    public int m_LevelEndDistance;

    public RewardInfo m_RewardComponent = new RewardInfo();
    public bool m_RewardPlayerProgression;

    public List<GameObject> m_Paterns;
    public List<RangeConfig> m_EnemyConfigs;
    public bool m_StartTransitionLight;

#region --------------------- MONOBEHAVIOUR FUNCTIONS ---------------------
    void Awake()
    {

    }

    void Start()
    {
    }
#endregion
}
