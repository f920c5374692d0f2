/*
 * Reads and writes any dictionary type through a BinaryReader or BinaryWriter. Key and value
 * helpers are resolved once per generic combination and shared by every call. Any failure is
 * rethrown as a RenvoTecException wrapping the original.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenvoTec
{
	public class DravatroSerializer<TDictionary, TKey, TValue>
		: DravatroSerializerBase
		where TDictionary : IDictionary<TKey, TValue>, new()
	{
		private static ISerializationTypeExtender<TKey> mKeySrzTypeExt;
		private static ISerializationTypeExtender<TValue> mValSrzTypeExt;

		static DravatroSerializer()
		{
			// If either lookup throws, the type initializer fails and every later use of this
			// generic combination throws TypeInitializationException.
			mKeySrzTypeExt = GetReadWriter<TKey>();
			mValSrzTypeExt = GetReadWriter<TValue>();
		}

		public static TDictionary Read(BinaryReader aBinReader, ref TDictionary aDictionary)
		{
			try
			{
				IDictionary<TKey, TValue> lDictionary = (IDictionary<TKey, TValue>)aDictionary;

				// A zero or negative count runs the loop zero times, leaving the dictionary
				// unchanged.
				int lDictionaryCount = aBinReader.ReadInt32();

				// These are only ref buffers; the stored entry uses each call's return value.
				TKey key = default(TKey); TValue val = default(TValue);

				for (int i = 0; i < lDictionaryCount; ++i)
				{
					// C# evaluates arguments left to right, so the key is read before its value; a
					// count of 2 reads key, value, key, value.
					lDictionary.Add(new KeyValuePair<TKey, TValue>(mKeySrzTypeExt.FromBinStream(aBinReader, ref key), mValSrzTypeExt.FromBinStream(aBinReader, ref val)));
				}
			}
			catch (Exception ex)
			{
				// Entries added before the failure stay in a reference-type dictionary.
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
			return aDictionary;
		}

		/// <summary>
		/// The mirror of Read: an Int32 entry count, then each key followed by its value.
		/// </summary>
		public static void Write(BinaryWriter aBinWriter, TDictionary aDictionary)
		{
			try
			{
				// Written as Int32 so Read's ReadInt32 consumes exactly this count.
				aBinWriter.Write(aDictionary.Count);

				foreach (KeyValuePair<TKey, TValue> lEntry in aDictionary)
				{
					mKeySrzTypeExt.ToBinStream(aBinWriter, lEntry.Key);
					mValSrzTypeExt.ToBinStream(aBinWriter, lEntry.Value);
				}
			}
			catch (Exception ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", ex);
			}
		}
	}
}
