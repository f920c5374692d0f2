/*
 * Two separate enums that each pick Javascript or CSharp as a file type.
 */
using UnityEngine;

public enum EnumerationFileType
{
	Javascript,
	CSharp
}

public enum EnumerationFileTypeMission
{
	Javascript,
	CSharp
}
