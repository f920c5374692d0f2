using System;
using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Writes and reads an object through its own WriteBinary and ReadBinary.
	/// </summary>
	public class DravatroSerializerClass<T>
		: DravatroSerializerBase
		where T : class, IDravatroSerializable, new()
	{
		public static void Write(BinaryWriter aBinWriter, T aValue)
		{
			try
			{
				aValue.WriteBinary(aBinWriter);
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
		}

		/// <summary>
		/// Reads into aValue, a new T when it is null.
		/// </summary>
		public static T Read(BinaryReader aBinReader, ref T aValue)
		{
			try
			{
				if (aValue == null)
				{
					aValue = new T();
				}
				aValue = (T)aValue.ReadBinary(aBinReader);
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
			return aValue;
		}
	}
}
