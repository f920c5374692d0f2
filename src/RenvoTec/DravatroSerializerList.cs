/*
 * Writes a list as an Int32 count followed by each item through the reader/writer of T, and reads
 * it back by appending to the caller's list. Any failure is rethrown as RenvoTecException with the
 * cause inside.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Writes and reads a list: an Int32 item count, then the items.
	/// </summary>
	public class DravatroSerializer<TList, T>
		: DravatroSerializerBase
		where TList : IList<T>, new()
	{
		private static ISerializationTypeExtender<T> mItemSrzTypeExt = GetReadWriter<T>();

		public static void Write(BinaryWriter aBinWriter, TList aList)
		{
			try
			{
				aBinWriter.Write(aList.Count);
				foreach (T lItem in aList)
				{
					mItemSrzTypeExt.ToBinStream(aBinWriter, lItem);
				}
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
		}

		/// <summary>
		/// Appends the items read to aList.
		/// </summary>
		public static TList Read(BinaryReader aBinReader, ref TList aList)
		{
			try
			{
				// The count comes first; an empty list reads as 0 and adds nothing.
				int lCount = aBinReader.ReadInt32();
				T lItem = default(T);
				for (int i = 0; i < lCount; ++i)
				{
					// Items are appended, so a list that already holds items keeps them.
					aList.Add(mItemSrzTypeExt.FromBinStream(aBinReader, ref lItem));
				}
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
			return aList;
		}
	}
}
