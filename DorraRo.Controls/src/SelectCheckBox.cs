/*
 * A checkbox that can act as a select-all master or as one of its children, both working in the
 * browser. Setting ChildName makes it a master: OnPreRender registers a script block that checks
 * or unchecks each checkbox in the first form whose name contains ChildName, and Render wires its
 * onclick to that function. Setting only BaseName makes it a child: its script unchecks each
 * checkbox whose name contains BaseName when this box is unchecked, so clearing a child clears the
 * master too. Script blocks are keyed by name, so many boxes sharing a name register the function
 * just once.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace DorraRo.Controls
{
	public class SelectCheckBox : CheckBox
	{
		#region 属性
		/// <summary>
		/// Name fragment matched by substring against the names of the boxes the master controls.
		/// </summary>
		private string _ChildName;

		/// <summary>
		/// Ignored whenever ChildName is set.
		/// </summary>
		private string _BaseName;
		#endregion

		#region 构造函数
		/// <summary>
		/// 初始化LvBBS.Controls.SelectCheckBox 类的实例 
		/// </summary>
		public SelectCheckBox()
		{

		}
		#endregion

		#region 属性定义
		/// <summary>
		/// 获取/设置子混选框名
		/// </summary>
		public string ChildName
		{
			get{return _ChildName ;}

			set{_ChildName = value ;}
		}
		/// <summary>
		/// 获取获取/设置混选基本框名,只有在非ChildName 情况下才有效
		/// </summary>
		public string BaseName
		{
			get{ return _BaseName; }
			set{ _BaseName = value;}
		}
		#endregion

		#region 覆盖方法
		/// <summary>
		///  Raises the PreRender event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			if(ChildName != null)
			{
				if (!Page.IsClientScriptBlockRegistered(ChildName+ "SelectAllClick"))
				{
					Page.RegisterClientScriptBlock(ChildName + "SelectAllClick"  , CheckAllScript()  );
				}
			}
			// BaseName only counts when ChildName is null, the same rule Render follows.
			if(ChildName == null )
			{
				if(BaseName != null )
				{
					if (! Page.IsClientScriptBlockRegistered(BaseName+ "SelectBaseClick") )
					{
						Page.RegisterClientScriptBlock(BaseName + "SelectBaseClick"  , CheckChildScript()  );
					}
				}
			}
		}
		
				/// <summary>
		/// Renders this control to the specified HtmlTextWriter object,
		/// which writes the content to be rendered on the client.
		/// </summary>
		/// <param name="writer">HtmlTextWriter to be written to. </param>
		protected override void Render(HtmlTextWriter writer)
		{
			// The handler names built here must match the function names produced by
			// CheckAllScript and CheckChildScript.
			if(ChildName !=null)
				Attributes.Add("onclick" ,"DorraRo_" + ChildName + "_SelectAllClick(this.checked)");
			if(ChildName == null && BaseName!= null)
				Attributes.Add("onclick" ,"DorraRo_" + BaseName + "_SelectBaseClick(this.checked)");
			
			base.Render (writer);
		}
		#endregion

		#region 私有方法

	
		private string CheckAllScript()
		{
			// The match uses indexOf, so any checkbox whose name merely contains ChildName is
			// affected, and only elements of document.forms[0] are searched.
			string str = @"<SCRIPT language=javascript>
			function DorraRo_"+ChildName+@"_SelectAllClick(checked) 
			{
				var form = document.forms[0];
				for (var i=0; i<form.length;i++) 
				{
					var objCheckBox = form.elements[i];
					if (objCheckBox.type == 'checkbox' && objCheckBox.name.indexOf('"+ChildName+@"') >= 0) 
					{
						if (checked) 
						{
							objCheckBox.checked = true;
						}else{
							objCheckBox.checked = false;
						}
					}
				}
			}
		</SCRIPT>";
			return str;
		}
		
		private string CheckChildScript()
		{
			// Only unchecking is propagated; checking this box leaves the matching boxes as they
			// are.
			string str = @"<SCRIPT language=javascript>
			function DorraRo_"+BaseName+@"_SelectBaseClick(checked) 
			{
				var form = document.forms[0];
				for (var i=0; i<form.length;i++) 
				{
					var objCheckBox = form.elements[i];
					if (objCheckBox.type == 'checkbox' && objCheckBox.name.indexOf('"+BaseName+@"') >= 0) 
					{
						if (!checked) 
							objCheckBox.checked = false;
						
					}
				}
			}
		</SCRIPT>";
			return str;
		}
		#endregion
	}

}
