/*
 * Loads the level design config, an int-to-string map named m_RankStages, from a binary resource
 * at startup and keeps it on a scene singleton. DesignData holds the map sorted in memory but
 * stores it as a plain dictionary packed into bytes, copying between the two forms when reading
 * and writing. SaveDesignConfig writes the same format to a file.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using BriteLix;

public class LevelDesignManager : MonoBehaviour
{
    [Serializable]
    public class DesignData : ISerializable
    {
        /// <summary>
        /// Sorted, so enumeration runs in ascending key order.
        /// </summary>
        public SortedDictionary<int, string> m_RankStages = new SortedDictionary<int, string>();
        /// <summary>
        /// Scratch copy used only as the serialized form.
        /// </summary>
        private Dictionary<int, string> m_RankStagesSave = new Dictionary<int, string>();

        public DesignData()
        {
            m_RankStages = new SortedDictionary<int, string>();
        }

        public DesignData(SerializationInfo info, StreamingContext context)
        {
            m_RankStages = new SortedDictionary<int, string>();
            m_RankStagesSave = new Dictionary<int, string>();
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            // Data is read only for version 1 and above; version 0 or lower leaves both maps
            // empty.
            int version = (int)info.GetValue("version", typeof(int));
            if (version > 0)
            {
                m_RankStagesSave = ((byte[])info.GetValue("rankdictionnary", typeof(byte[]))).DravatroDeserializeToDictionary<int, string>();
                m_RankStages = new SortedDictionary<int, string>();
                // Copying into the sorted map orders the keys; Add throws on a duplicate key,
                // which the source dictionary cannot contain.
                foreach (KeyValuePair<int, string> pair in m_RankStagesSave)
                {
                    m_RankStages.Add(pair.Key, pair.Value);
                }
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }
            info.AddValue("version", LevelDesignManager.Version);
            // Rebuilt on every serialize so it mirrors the current sorted map.
            m_RankStagesSave = new Dictionary<int, string>();
            foreach (KeyValuePair<int, string> pair in m_RankStages)
            {
                m_RankStagesSave.Add(pair.Key, pair.Value);
            }
            info.AddValue("rankdictionnary", m_RankStagesSave.DravatroSerialize<int, string>());
        }

        public static DesignData LoadDesignConfig()
        {
            DesignData lo_designData = new DesignData();

            //Get config file from resources folder
            var asset = Resources.Load("Design/config", typeof(TextAsset)) as TextAsset;
            // Deserialization errors propagate to the caller; a missing asset returns the empty
            // default.
            if (asset != null && asset.bytes != null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ao_InputStream = new MemoryStream(asset.bytes);

                lo_designData = (DesignData)bf.Deserialize(ao_InputStream);
                ao_InputStream.Close();
            }

            return lo_designData;
        }

        public static void SaveDesignConfig(string i_Path, DesignData i_Config)
        {
            // FileMode.Create truncates an existing file; errors are rethrown after the stream is
            // closed.
            FileStream fs = new FileStream(i_Path, FileMode.Create);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(fs, i_Config);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                fs.Close();
            }
        }
    }


#region --------------------- MEMBERS ---------------------
    static LevelDesignManager m_Instance;
    /// <summary>
    /// Written into each DesignData; the value 1 passes the reader's version check.
    /// </summary>
    private static int Version = 1;
    public DesignData m_DesignData;

#endregion

#region --------------------- ACCESSORS ---------------------
    public static LevelDesignManager Instance
    {
        get { return m_Instance; }
    }
#endregion

#region --------------------- MONOBEHAVIOUR FUNCTIONS ---------------------
    void Awake()
    {
        // A later copy destroys its own GameObject and keeps the first instance's config.
        if (m_Instance != null)
        {
            DestroyObject(gameObject);
            return;
        }

        m_Instance = this;
        m_DesignData = DesignData.LoadDesignConfig();
    }
    #endregion
}
