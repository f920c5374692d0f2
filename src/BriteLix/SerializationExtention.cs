/*
 * Turns dictionaries and lists into bytes with BinaryFormatter and back, through one private pair
 * of helpers. Reading casts the single graph it finds to the requested type, so the type arguments
 * must match those used when writing, or the cast throws InvalidCastException.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BriteLix {
    /// <summary>
    /// Turns a dictionary or a list of serializable objects into bytes and back.
    /// </summary>
    public static class SerializationExtention {
        public static byte[] DravatroSerialize<TKey, TValue>(this Dictionary<TKey, TValue> aDictionary) {
            return ToBytes(aDictionary);
        }

        public static byte[] DravatroSerialize<T>(this List<T> aList) {
            return ToBytes(aList);
        }

        public static Dictionary<TKey, TValue> DravatroDeserializeToDictionary<TKey, TValue>(this byte[] aBytes) {
            return (Dictionary<TKey, TValue>)FromBytes(aBytes);
        }

        public static List<T> DravatroDeserializeToList<T>(this byte[] aBytes) {
            return (List<T>)FromBytes(aBytes);
        }

        /// <summary>
        /// Every type in the graph, keys and values included, must be marked serializable, or
        /// Serialize throws SerializationException.
        /// </summary>
        private static byte[] ToBytes(object aGraph) {
            using (MemoryStream lStream = new MemoryStream()) {
                new BinaryFormatter().Serialize(lStream, aGraph);
                // ToArray returns only the bytes written, not the stream's spare buffer capacity.
                return lStream.ToArray();
            }
        }

        private static object FromBytes(byte[] aBytes) {
            using (MemoryStream lStream = new MemoryStream(aBytes)) {
                return new BinaryFormatter().Deserialize(lStream);
            }
        }
    }
}
