/*
 * Describes a UBB toolbar drop-down as a title, a name, an action string and an item collection.
 * The items are UBBListItem entries, each with a name, a value and a back colour. They are kept in
 * an ArrayList that also serves as its own single enumerator. The Items property exposes that one
 * collection, so callers fill the menu by adding to it directly.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace DorraRo.Controls
{
	/// <summary>
	/// The collection is its own enumerator. GetEnumerator resets and returns the same cursor, so
	/// nested or simultaneous loops over one instance share it.
	/// </summary>
	/// <summary>
	/// UBB工具条上的下拉菜单：标题、名称、插入的UBB标签和菜单项
	/// </summary>
	public class UBBDropDownList
	{
		private string title = "";
		private string name = "";
		private string action = "";
		private UBBDropDownListItems items = new UBBDropDownListItems();
		public UBBDropDownList()
		{
		}
		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public string Action
		{
			get
			{
				return action;
			}
			set
			{
				action = value;
			}
		}
		/// <summary>
		/// No setter: the same collection instance lives for the whole life of the list and is
		/// changed in place.
		/// </summary>
		public UBBDropDownListItems Items
		{
			get
			{
				return items;
			}
		}
	}

	public class UBBDropDownListItems:IEnumerator,IEnumerable
	{
		private ArrayList itemArray = new ArrayList();
		/// <summary>
		/// -1 means before the first item. Current is valid only after MoveNext has returned true.
		/// </summary>
		private int index = -1;
		public UBBDropDownListItems()
		{
		}
		public IEnumerator GetEnumerator()
		{
			Reset();
			return this;
		}
		/// <summary>
		/// Keeps incrementing even after returning false, so the index stays past the end until
		/// Reset or GetEnumerator is called.
		/// </summary>
		public bool MoveNext()
		{
			index++;
			if(index<itemArray.Count)
				return true;
			else
				return false;
		}
		public void Reset()
		{
			index=-1;
		}
		public object Current
		{
			get
			{
				// At index -1 or past the end, the ArrayList indexer throws
				// ArgumentOutOfRangeException.
				return itemArray[index];
			}
		}
		public void Add(UBBListItem item)
		{
			itemArray.Add(item);
		}
		/// <summary>
		/// ArrayList.Remove drops only the first matching entry. UBBListItem does not override
		/// Equals, so matching is by reference.
		/// </summary>
		public void Remove(UBBListItem item)
		{
			itemArray.Remove(item);
		}
		public void Clear()
		{
			itemArray.Clear();
		}
		public UBBListItem this[int index]
		{
			get
			{
				// A non-UBBListItem can only enter through the setter. Reading it back through
				// this getter throws InvalidCastException.
				return (UBBListItem)itemArray[index];
			}
			set
			{
				itemArray[index] = value;
			}
		}
		public int Count
		{
			get
			{
				return itemArray.Count;
			}
		}

	}

	public class UBBListItem
	{
		private string name = "";
		private string _value = "";
		/// <summary>
		/// Starts as the default Color value, the same value the two-argument constructor assigns.
		/// </summary>
		private Color backColor = new Color();
		public UBBListItem()
		{
		}
		public UBBListItem(string name,string theValue)
		{
			this.Name = name;
			this.Value = theValue;
			this.BackColor = new Color();
		}
		public UBBListItem(string name,string theValue,Color backColor)
		{
			this.Name = name;
			this.Value = theValue;
			this.BackColor = backColor;
		}
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		public Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}
	}
}
