/*
 * Base for stat entries that hold a cost, a GlobalStat and display texts; its binary write and
 * read are empty hooks.
 */
using UnityEngine;
using RenvoTec;
using System.IO;


public abstract class AbstractStatInfo : IDravatroSerializable
{
    public int m_Cost;
    public GlobalStat m_InfoStat = new GlobalStat();
    public string m_NameDisplay = string.Empty;
    public string m_DescDisplay = string.Empty;

    #region MEMBERS
    #endregion

    #region PUBLIC METHODS
    protected AbstractStatInfo()
    {
    }

    public virtual void WriteBinary(BinaryWriter aOutput)
    {
    }

    /// <summary>
    /// Reads nothing and returns this same instance.
    /// </summary>
    public virtual RenvoTec.IDravatroSerializable ReadBinary(BinaryReader aInput)
    {
        return this;
    }

    #endregion
}
