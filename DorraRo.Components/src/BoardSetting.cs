/*
 * Holds settings for one board and role. The role and board IDs are ordinary fields, while every
 * numeric threshold, reward and penalty is kept as a string in one NameValueCollection of extended
 * attributes. Each such int property writes value.ToString() under its own key and reads it back
 * with int.Parse, returning 0 when the key is missing or unparseable. SerializeExtendedAttributes
 * turns the whole collection into a byte array, and DeserializeExtendedAttributes rebuilds it,
 * using a nested binder to limit which types the formatter may load. IComparable orders settings
 * by RoleID.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace DorraRo.Components
{
	/// <summary>
	/// BoardSettings表的数据访问
	/// </summary>
	public class BoardSetting : IComparable
	{
		/// <summary>
		/// Backing store for every extended-attribute property, keyed by the property names with
		/// decimal strings as values; DeserializeExtendedAttributes replaces it as a whole.
		/// </summary>
		private NameValueCollection extendedAttributes = new NameValueCollection();
	
		public BoardSetting()
		{
			
		}
		
		/// <summary>
		/// 返回扩展属性
		/// </summary>
		public string GetExtendedAttribute(string name)
		{
			// The NameValueCollection indexer returns null for an absent key. Mapping that to
			// String.Empty keeps null away from callers; int.Parse of the empty string then
			// throws, and the property getters turn that into 0.
			string result = extendedAttributes[name];
			if (result == null)
			{
				return String.Empty;
			}

			return result;
		}

		/// <summary>
		/// 设置扩展属性
		/// </summary>
		public void SetExtendedAttribute(string name, string value)
		{
			// Assigning through the indexer replaces any existing value for the key rather than
			// adding a second one.
			extendedAttributes[name] = value;
		}
		
			/// <summary>
			/// Writes the collection with BinaryFormatter into a memory stream, then copies every
			/// byte out into an array sized to the stream's length.
			/// </summary>
			public byte[] SerializeExtendedAttributes()
			{
				// Serialize to a byte array

				BinaryFormatter myBufferFormatter = new BinaryFormatter();
				MemoryStream myBuffer = new MemoryStream();
				myBufferFormatter.Serialize(myBuffer, extendedAttributes);
				// The rewind is required: after Serialize the position is at the end, so Read
				// would copy nothing and the array would stay all zeros.
				myBuffer.Position = 0;
				byte[] result = new byte[myBuffer.Length];
				myBuffer.Read(result, 0, result.Length);
				myBuffer.Close();

				// Return result

				return result;
			}		
			
			/// <summary>
			/// Replaces the collection with the one stored in the bytes. An empty array returns
			/// early and keeps the current attributes. A null array throws NullReferenceException
			/// on the Length check, which runs before the try.
			/// </summary>
			public void DeserializeExtendedAttributes(byte[] serializedExtendedAttributes)
			{
				// Abort if there are no extended attributes

				if (serializedExtendedAttributes.Length == 0)
				{
					return;
				}
				// Deserialize from a byte array

				try
				{
					BinaryFormatter myBufferFormatter = new BinaryFormatter();
					// The binder decides which types the formatter may create while reading the
					// stream. A rejected type throws SerializationException, which the catch below
					// swallows.
					myBufferFormatter.Binder = new ExtendedAttributesBinder();
					MemoryStream myBuffer = new MemoryStream();
					myBuffer.Write(serializedExtendedAttributes, 0, serializedExtendedAttributes.Length);
					myBuffer.Position = 0;
					// The field is replaced only on success; if any step throws, the catch leaves
					// the previous attributes in place.
					extendedAttributes = (NameValueCollection) myBufferFormatter.Deserialize(myBuffer);
					myBuffer.Close();
				}
				catch
				{
					// Ignore errors we cannot deserialize extended attributes properly (for
					// example, if the BLOB in the database got out-of-sync).
				}
			}

		/// <summary>
		/// 只允许反序列化扩展属性集合所需的类型
		/// </summary>
		private sealed class ExtendedAttributesBinder : SerializationBinder
		{
			/// <summary>
			/// Allows a type name only if it does not start with System.Collections.Generic. and
			/// either starts with System.Collections. or System.Globalization., or is exactly
			/// System.String or System.OrdinalComparer. For example,
			/// System.Collections.Specialized.NameValueCollection passes and
			/// System.Collections.Generic.List`1 fails. Allowed names are resolved with the given
			/// assembly name and throwOnError set to true, so a type that cannot be found also
			/// throws.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				bool allowed = !typeName.StartsWith("System.Collections.Generic.")
					&& (typeName.StartsWith("System.Collections.")
					|| typeName.StartsWith("System.Globalization.")
					|| typeName == "System.String"
					|| typeName == "System.OrdinalComparer");
				if (!allowed)
					throw new SerializationException("Type not allowed: " + typeName);
				return Type.GetType(typeName + ", " + assemblyName, true);
			}
		}

		#region  Property
		private string _RoleName;
		/// <summary>
		/// 权限名称
		/// </summary>
		public string RoleName
		{
			set
			{
				this._RoleName = value;
			}
			get
			{
				return this._RoleName;
			}
		}

		private int _RoleID;
		/// <summary>
		/// 用户角色ID
		/// </summary>
		public int RoleID
		{
			set
			{
				this._RoleID = value;
			}
			get
			{
				return this._RoleID;
			}
		}

		private int _BoardID;
		/// <summary>
		/// 版块ID
		/// </summary>
		public int BoardID
		{
			set
			{
				this._BoardID = value;
			}
			get
			{
				return this._BoardID;
			}
		}
		
		/// <summary>
		/// 发布一个新的主题贴至少需要上多少篇贴子
		/// </summary>
		public int MinPostNum
		{
			// Every int property below follows this pattern: the setter stores value.ToString()
			// under a key equal to the property name, and the getter parses it back, returning 0
			// for a missing, empty or non-numeric value. Example: setting MinPostNum to 50 stores
			// "50", and after deserializing bytes without that key the getter returns 0.
			set{ this.SetExtendedAttribute("MinPostNum",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MinPostNum"));
				}
				catch
				{return 0;}
			}
		}
		
		/// <summary>
		/// 发布一个新的主题贴至少需要拥有多少财富
		/// </summary>
		public int MinMoney
		{
			set{ this.SetExtendedAttribute("MinMoney",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MinMoney"));
				}
				catch
				{return 0;}
			}
		}

		/// <summary>
		/// 发布一个新的主题贴至少需要拥有多少魅力值
		/// </summary>
		public int MinCharm
		{
			set{ this.SetExtendedAttribute("MinCharm",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MinCharm"));
				}
				catch
				{return 0;}
			}
		}

		/// <summary>
		/// 发布一个新的主题贴至少需要拥有多少评价点
		/// </summary>
		public int MinRemark
		{
			set{ this.SetExtendedAttribute("MinRemark",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MinRemark"));
				}
				catch
				{return 0;}
			}
		}
		
		/// <summary>
		/// 最少需要拥有多少精华帖才有这个权限
		/// </summary>
		public int MinDigestNum
		{
			set{ this.SetExtendedAttribute("MinDigestNum",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MinDigestNum"));
				}
				catch
				{return 0;}
			}
		}

		/// <summary>
		/// 有权能删除的文件大小
		/// </summary>
		public int MaxDeleteNum
		{
			set{ this.SetExtendedAttribute("MaxDeleteNum",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MaxDeleteNum"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 最少需要有多少分钟在注册过才有这个权限
		/// </summary>
		public int MinRegTimeForMinutes
		{
			set{ this.SetExtendedAttribute("MinRegTimeForMinutes",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("MinRegTimeForMinutes"));
				}
				catch
				{return 0;}
			}
		}

		/// <summary>
		/// 发布新主题贴扣分情况
		/// </summary>
		public int TopicRemark
		{
			set{ this.SetExtendedAttribute("TopicRemark",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("TopicRemark"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 发布回复贴扣分情况
		/// </summary>
		public int PostRemark
		{
			set{ this.SetExtendedAttribute("PostRemark",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("PostRemark"));
				}
				catch
				{return 0;}
			}
		}
		
		/// <summary>
		/// 发布新主题贴魅力值情况
		/// </summary>
		public int TopicCharm
		{
			set{ this.SetExtendedAttribute("TopicCharm",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("TopicCharm"));
				}
				catch
				{return 0;}
			}
		}
		
		/// <summary>
		/// 发布回复贴魅力值情况
		/// </summary>
		public int PostCharm
		{
			set{ this.SetExtendedAttribute("PostCharm",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("PostCharm"));
				}
				catch
				{return 0;}
			}
		}
		
		/// <summary>
		/// 发布新主题贴财富值情况
		/// </summary>
		public int TopicMoney
		{
			set{ this.SetExtendedAttribute("TopicMoney",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("TopicMoney"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 发布回复贴财富值情况
		/// </summary>
		public int PostMoney
		{
			set{ this.SetExtendedAttribute("PostMoney",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("PostMoney"));
				}
				catch
				{return 0;}
			}
		}
		
		/// <summary>
		/// 设置精华帖财富值减少
		/// </summary>
		public int DegestMoney
		{
			set{ this.SetExtendedAttribute("DegestMoney",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("DegestMoney"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 设置精华帖评价点减少
		/// </summary>
		public int DegestRemark
		{
			set{ this.SetExtendedAttribute("DegestRemark",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("DegestRemark"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 设置精华帖魅力值减少
		/// </summary>
		public int DegestCharm
		{
			set{ this.SetExtendedAttribute("DegestCharm",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("DegestCharm"));
				}
				catch
				{return 0;}
			}
		}

		
		/// <summary>
		/// 删除帖子魅力值减少
		/// </summary>
		public int DeleteCharm
		{
			set{ this.SetExtendedAttribute("DeleteCharm",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("DeleteCharm"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 删除帖子评价点减少
		/// </summary>
		public int DeleteRemark
		{
			set{ this.SetExtendedAttribute("DeleteRemark",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("DeleteRemark"));
				}
				catch
				{return 0;}
			}
		}
		/// <summary>
		/// 删除帖子财富值减少
		/// </summary>
		public int DeleteMoney
		{
			set{ this.SetExtendedAttribute("DeleteMoney",value.ToString());}
			get
			{
				try 
				{
					return int.Parse(this.GetExtendedAttribute("DeleteMoney"));
				}
				catch
				{return 0;}
			}
		}

		#endregion
		#region IComparable 成员

		/// <summary>
		/// Orders settings by RoleID ascending, so role 1 sorts before role 4. BoardID plays no
		/// part, a null argument returns 1, and a non-BoardSetting argument throws on the cast.
		/// </summary>
		public int CompareTo(object value) 
		{
			if (value == null)
				return 1;
			int compareOrder = ((BoardSetting)value).RoleID;
			if (this.RoleID == compareOrder )
				return 0;
			else if ((this.RoleID < compareOrder ))
				return -1;
			else if (this.RoleID > compareOrder )
				return 1;
			return 0; // 到达末尾
		}

		#endregion
		
	}
}
