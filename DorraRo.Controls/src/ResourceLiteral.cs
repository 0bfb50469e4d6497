/*
 * A literal that writes the localized string named by ResourceName at render time and cannot hold
 * child controls. The name lives in ViewState and reads as empty when unset. If the lookup throws,
 * a "not found" message with the name is written in its place and the exception goes to debug
 * output.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using DorraRo.Components;

namespace DorraRo.Controls
{
	public class ResourceLiteral : LiteralControl
	{
		[
			Category("Appearance"), DefaultValue(""), Bindable(true),
			Description("Gets or sets the name of the resource to dispaly.")
		]
		public virtual string ResourceName
		{
			get
			{
				object s = ViewState["ResourceName"];
				return ((s == null) ? "" : (string)s);
			}
			set
			{
				ViewState["ResourceName"] = value;
			}
		}
		

		protected override ControlCollection CreateControlCollection()
		{
			// The empty collection makes any attempt to add child controls fail.
			return new EmptyControlCollection(this);
		}
		protected override void Render(HtmlTextWriter writer)
		{
			try
			{
				writer.Write(ResourceManager.GetString(ResourceName));
			}
			catch (Exception ex)
			{
				writer.Write("ResourceName: "+ResourceName+" Not Found");
				System.Diagnostics.Debug.WriteLine(ex.ToString());
			}

		}
		

	}
}
