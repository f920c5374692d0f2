using System;
using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Writes and reads one value of type T (int, float, bool, string or ulong).
	/// </summary>
	public class DravatroSerializer<T>
		: DravatroSerializerBase
	{
		private static ISerializationTypeExtender<T> mSrzTypeExt = GetReadWriter<T>();

		public static void Write(BinaryWriter aBinWriter, T aValue)
		{
			try
			{
				mSrzTypeExt.ToBinStream(aBinWriter, aValue);
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
		}

		public static T Read(BinaryReader aBinReader, ref T aValue)
		{
			try
			{
				return mSrzTypeExt.FromBinStream(aBinReader, ref aValue);
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
		}
	}
}
