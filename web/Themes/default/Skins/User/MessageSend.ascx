<%@ Control Language="C#" %>
<p>收件人 <asp:TextBox id="SendTo" runat="server" /></p>
<p>标题 <asp:TextBox id="Title" runat="server" /></p>
<DorraRo:UBBTextBox id="Content" runat="server" />
<DorraRo:NewButton id="SendButton" runat="server" Text="发送" />
