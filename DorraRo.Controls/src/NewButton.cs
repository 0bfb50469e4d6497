/*
 * A submit button whose client-side click handler disables it, relabels it and submits the form.
 * It copies its own name onto the page's first element named DorraRo_Button before that, since a
 * disabled button is not sent with the form. Unless IsRedirect is set, the submit waits on ASP.NET
 * client validation when that exists on the page.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace DorraRo.Controls
{
	public class NewButton : Button
	{		
		private bool _IsRedirect = false;

		public NewButton()
		{
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Redirect buttons submit at once. Otherwise Page_ClientValidate, when defined, must
			// return true before anything is submitted, and a failed validation leaves the button
			// enabled.
			if (IsRedirect)
				Attributes.Add("onclick", "document.getElementsByName('DorraRo_Button').item(0).setAttribute('name',this.getAttribute('name')); this.disabled = true; this.value = 'Please Wait...';this.form.submit();");
			else
				Attributes.Add("onclick", "if (typeof(Page_ClientValidate) == 'function') { if(Page_ClientValidate()) { document.getElementsByName('DorraRo_Button').item(0).setAttribute('name',this.getAttribute('name')); this.disabled = true; this.value = 'Please Wait...';this.form.submit(); }} else { document.getElementsByName('DorraRo_Button').item(0).setAttribute('name',this.getAttribute('name')); this.disabled = true; this.value = 'Please Wait...';this.form.submit(); };");
			// The onclick attribute is added before base rendering so that it appears in the
			// emitted input tag.
			base.Render (writer);
		}
		

		
		public bool IsRedirect
		{
			get
			{
				return _IsRedirect;
			}
			set
			{
				try
				{
					_IsRedirect = value;
				}
				catch
				{
					_IsRedirect = false;
				}
			}
		}

		

	}
}
