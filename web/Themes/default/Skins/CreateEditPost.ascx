<%@ Control Language="C#" %>
<p><DorraRo:BreadCrumb id="Nav" runat="server" /></p>
<h3><asp:Label id="ActionTitle" runat="server" /></h3>
<asp:Label id="GoToURL" runat="server" Visible="false" />
<p>标题 <asp:TextBox id="Title" runat="server" /></p>
<p><DorraRo:PostIconRadioButtonList id="PICR" runat="server" RepeatDirection="Horizontal" /></p>
<asp:Panel id="Poll" runat="server" Visible="false">
  <p>投票选项（每行一个） <asp:TextBox id="PollTextBox" runat="server" TextMode="MultiLine" />
    <asp:CheckBox id="More" runat="server" Text="多选" /></p>
</asp:Panel>
<DorraRo:UBBTextBox id="Content" runat="server" />
<asp:Panel id="Show" runat="server">
  <p><a href="#" onclick="window.open('AddAttachments.aspx?BoardID=<%= InsertBoardID.Text %>&amp;UploadID=' + document.getElementById('<%= InsertUploadID.ClientID %>').value, 'upload'); return false;">上传附件</a></p>
</asp:Panel>
<asp:TextBox id="InsertUploadID" runat="server" style="display:none" />
<asp:TextBox id="InsertBoardID" runat="server" style="display:none" />
<DorraRo:NewButton id="PostButton" runat="server" Text="发表" />
