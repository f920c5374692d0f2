using System;
using System.Collections.Generic;
using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Holds the binary reader/writer of each value type the serializers support: int, float, bool,
	/// string and ulong, in the little-endian layout of BinaryWriter.
	/// </summary>
	public class DravatroSerializerBase
	{
		private static readonly Dictionary<Type, object> mReadWriters = new Dictionary<Type, object>
		{
			{ typeof(int), new SerializationTypeExtender<int>(r => r.ReadInt32(), (w, v) => w.Write(v)) },
			{ typeof(float), new SerializationTypeExtender<float>(r => r.ReadSingle(), (w, v) => w.Write(v)) },
			{ typeof(bool), new SerializationTypeExtender<bool>(r => r.ReadBoolean(), (w, v) => w.Write(v)) },
			// A length-prefixed UTF-8 string; a null string is written as an empty one.
			{ typeof(string), new SerializationTypeExtender<string>(r => r.ReadString(), (w, v) => w.Write(v ?? string.Empty)) },
			{ typeof(ulong), new SerializationTypeExtender<ulong>(r => r.ReadUInt64(), (w, v) => w.Write(v)) },
		};

		/// <summary>
		/// The reader/writer of T; throws RenvoTecException for a type without one.
		/// </summary>
		protected static ISerializationTypeExtender<T> GetReadWriter<T>()
		{
			object lReadWriter;
			if (!mReadWriters.TryGetValue(typeof(T), out lReadWriter))
			{
				throw new RenvoTecException("RenvoTec has no reader/writer for type " + typeof(T).Name + ".", null);
			}
			return (ISerializationTypeExtender<T>)lReadWriter;
		}
	}
}
