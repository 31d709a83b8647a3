/*
 * Deep-copies or compares objects by sending them through a DataContractSerializer and a
 * MemoryStream. For a copy, the object is written out, the stream is rewound and the object is
 * read back as a new, independent graph. Known types let instances of derived classes appear where
 * a field is typed as their base.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace D3API.Common
{
	public static class Cloner
	{
		public static object CloneBySerialize(object clone_source, IEnumerable<Type> known_types)
		{
			if (clone_source == null)
				return null;

			var ms = new MemoryStream();

			// The serializer is built for the runtime type of the source. The generic overload
			// uses typeof(T) instead, so with that overload a derived instance passed as T needs
			// its type listed in known_types.
			var serializer = known_types == null
				? new DataContractSerializer(clone_source.GetType())
				: new DataContractSerializer(clone_source.GetType(), known_types);


			using (ms)
			{
				serializer.WriteObject(ms, clone_source);
				// Rewinds the stream so that ReadObject starts at the first byte written. Without
				// this, the reader would begin at the end of the stream.
				ms.Position = 0;
				var copy_object = serializer.ReadObject(ms);
				return copy_object;
			}
		}


		public static T CloneBySerialize<T>(T clone_source, IEnumerable<Type> known_types) where T : class
		{
			if (clone_source == null)
				return null;

			var ms = new MemoryStream();

			var serializer = known_types == null
				? new DataContractSerializer(typeof (T))
				: new DataContractSerializer(typeof (T), known_types);

			using (ms)
			{
				serializer.WriteObject(ms, clone_source);
				ms.Position = 0;
				var copy_object = (T)serializer.ReadObject(ms);
				return copy_object;
			}
		}


		public static bool CompareByClone<T>(T o1, T o2, IEnumerable<Type> known_types) where T : class
		{
			var ms = new MemoryStream();
			var ms2 = new MemoryStream();

			var serializer = known_types == null
				? new DataContractSerializer(typeof (T))
				: new DataContractSerializer(typeof (T), known_types);


			using (ms)
			using (ms2)
			{
				// Both objects go through the same serializer, so equality here means identical
				// serialized output, not reference equality or Equals.
				serializer.WriteObject(ms, o1);
				serializer.WriteObject(ms2, o2);

				// Streams of different lengths cannot hold the same output, so the byte comparison
				// is skipped.
				if (ms.Length != ms2.Length)
					return false;

				var copy_object1 = ms.GetBuffer();
				var copy_object2 = ms2.GetBuffer();

				return copy_object1.SequenceEqual(copy_object2);
			}
		}
	}
}
