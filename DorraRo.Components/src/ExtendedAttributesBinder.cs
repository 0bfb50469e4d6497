/*
 * Limits which types the extended-attribute deserializer may load. After array suffixes are
 * stripped, a non-generic type in System.Collections, System.Collections.Specialized or
 * System.Globalization passes, as do String and Object; any other name throws.
 */
using System;
using System.Runtime.Serialization;

namespace DorraRo.Components
{
	/// <summary>
	/// 只允许反序列化扩展属性集合所需的类型
	/// </summary>
	internal sealed class ExtendedAttributesBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			string name = typeName;
			// Strips every trailing "[]", so "System.String[][]" is checked as "System.String".
			while (name.EndsWith("[]"))
				name = name.Substring(0, name.Length - 2);

			// A backtick marks a generic type name, and such a name never reaches the allow-list,
			// so it always throws below.
			if (name.IndexOf('`') < 0)
			{
				int dot = name.LastIndexOf('.');
				string ns = dot < 0 ? string.Empty : name.Substring(0, dot);
				// Returning null hands the allowed type back to the formatter's default lookup.
				if (ns == "System.Collections" || ns == "System.Collections.Specialized" || ns == "System.Globalization"
					|| name == "System.String" || name == "System.Object")
					return null;
			}

			throw new SerializationException("不允许的类型: " + typeName);
		}
	}
}
