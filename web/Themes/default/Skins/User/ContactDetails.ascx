<%@ Control Language="C#" %>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<p>Email <asp:TextBox id="Email" runat="server" /></p>
<p>主页 <asp:TextBox id="HomePage" runat="server" /></p>
<p>博客 <asp:TextBox id="BLOG" runat="server" /></p>
<p>QQ <asp:TextBox id="QQ" runat="server" /></p>
<p>MSN <asp:TextBox id="MSN" runat="server" /></p>
<DorraRo:NewButton id="UpdateButton" runat="server" Text="保存" />
