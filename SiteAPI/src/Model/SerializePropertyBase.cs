/*
 * Keeps free-form string attributes in a NameValueCollection and packs them to and from a byte
 * array with BinaryFormatter, so subclasses can hold extra values in one binary field.
 * StringNameValues is the bridge: reading it serializes the current collection, and writing it
 * replaces the collection with the decoded bytes. The typed getters parse the stored text and fall
 * back to a default when the entry is missing or unparsable. Decoding goes through a binder that
 * refuses any type name outside a fixed list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using SiteAPI.Json;
namespace SiteAPI.Model
{
	public class SerializePropertyBase : IJsonEntity
	{
		private NameValueCollection extendedAttributes = new NameValueCollection();

		[JsonFormatrSkip]
		public byte[] StringNameValues
		{
			get
			{
				return this.SerializeExtendedAttributes();
			}
			set
			{
				this.DeserializeExtendedAttributes(value);
			}
		}

		public string GetExtendedAttribute(string name, string defaultValue)
		{
			// A key absent from the collection reads as null and so returns defaultValue; an entry
			// stored as null is treated the same way.
			return extendedAttributes[name] == null ? defaultValue : extendedAttributes[name];
		}

		public string GetExtendedAttribute(string name)
		{
			return GetExtendedAttribute(name, string.Empty);
		}

		public void SetExtendedAttribute(string name, string value)
		{
			extendedAttributes[name] = value;
		}

		public byte[] SerializeExtendedAttributes()
		{
			BinaryFormatter binFormat = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			binFormat.Serialize(ms, extendedAttributes);
			// Rewinds to the first byte so the whole stream is copied into a buffer sized to its
			// length.
			ms.Position = 0;
			byte[] buffer = new byte[ms.Length];
			ms.Read(buffer, 0, buffer.Length);
			ms.Close();
			return buffer;
		}

		public void DeserializeExtendedAttributes(byte[] serializedExtendedAttributes)
		{
			// An empty array leaves the current collection unchanged; a null array throws here,
			// before the try.
			if (serializedExtendedAttributes.Length == 0)
				return;
			try
			{
				BinaryFormatter binFormat = new BinaryFormatter();
				binFormat.Binder = new ExtendedAttributesBinder();
				MemoryStream ms = new MemoryStream();
				ms.Write(serializedExtendedAttributes, 0, serializedExtendedAttributes.Length);
				ms.Position = 0;
				// The field is replaced only when decoding succeeds. If it throws, including when
				// the binder rejects a type, the empty catch drops the error and the previous
				// attributes stay.
				extendedAttributes = (NameValueCollection)binFormat.Deserialize(ms);
				ms.Close();
			}
			catch
			{
			}
		}

		public bool GetBoolExtendedAttribute(string name)
		{
			return GetBoolExtendedAttribute(name, false);
		}

		public bool GetBoolExtendedAttribute(string name, bool defValue)
		{
			try
			{
				// A missing entry reads as an empty string, and that or any text other than true
				// or false makes bool.Parse throw, so defValue comes back. For example, "True"
				// gives true and "yes" gives defValue.
				return bool.Parse(GetExtendedAttribute(name));
			}
			catch
			{
				return defValue;
			}
		}

		public int GetInt32ExtendedAttribute(string name)
		{
			return GetInt32ExtendedAttribute(name, 0);
		}

		public int GetInt32ExtendedAttribute(string name, int defValue)
		{
			try
			{
				return int.Parse(GetExtendedAttribute(name));
			}
			catch
			{
				return defValue;
			}
		}

		public DateTime GetDateTimeExtendedAttribute(string name)
		{
			return GetDateTimeExtendedAttribute(name, DateTime.MinValue);
		}

		public DateTime GetDateTimeExtendedAttribute(string name, DateTime defValue)
		{
			try
			{
				// DateTime.Parse reads the text with the current culture; missing or unparsable
				// text gives defValue, which is DateTime.MinValue for the one-argument overload.
				return DateTime.Parse(GetExtendedAttribute(name));
			}
			catch
			{
				return defValue;
			}
		}

		/// <summary>
		/// Only lets the types that make up a serialized NameValueCollection through.
		/// </summary>
		private sealed class ExtendedAttributesBinder : SerializationBinder
		{
			private static readonly string[] AllowedTypes = new string[]
			{
				"System.Collections.Specialized.NameValueCollection",
				"System.Collections.ArrayList",
				"System.Collections.CaseInsensitiveHashCodeProvider",
				"System.Collections.CaseInsensitiveComparer",
				"System.Collections.Comparer",
				"System.Globalization.CompareInfo",
				"System.Globalization.CultureInfo",
				"System.Globalization.TextInfo",
				"System.Globalization.SortVersion",
				"System.OrdinalComparer",
				"System.CultureAwareComparer",
				"System.Guid",
				"System.String",
				"System.Object"
			};

			public override Type BindToType(string assemblyName, string typeName)
			{
				// Matching uses the exact full type name and ignores assemblyName. Any other name
				// throws, and DeserializeExtendedAttributes then swallows that exception.
				if (Array.IndexOf(AllowedTypes, typeName) < 0)
					throw new SerializationException("Unexpected type in extended attributes: " + typeName);

				// Returning null tells the formatter to resolve the allowed type with its own
				// default lookup.
				return null;
			}
		}
	}
}
