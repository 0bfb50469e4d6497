<%@ Control Language="C#" %>
<asp:Repeater id="FileToUploadRepeater" runat="server">
  <ItemTemplate><p><input type="file" name="UploadFile" /></p></ItemTemplate>
</asp:Repeater>
<DorraRo:NewButton id="UpfileButton" runat="server" Text="上传" />
<asp:Button id="btnUpload" runat="server" Text="插入到帖子" OnClientClick="if (window.opener) window.opener.document.getElementById('Content').value += this.form.querySelector('[id$=InsertContent]').value; window.close(); return false;" />
<asp:Repeater id="ListFile" runat="server">
  <ItemTemplate><p><%# DataBinder.Eval(Container.DataItem, "FileName") %> (<%# DataBinder.Eval(Container.DataItem, "FileSize") %>)</p></ItemTemplate>
</asp:Repeater>
<asp:TextBox id="FileList" runat="server" TextMode="MultiLine" style="display:none" />
<asp:TextBox id="InsertContent" runat="server" TextMode="MultiLine" />
