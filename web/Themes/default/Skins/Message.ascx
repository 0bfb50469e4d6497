<%@ Control Language="C#" %>
<asp:Image id="ShowImg" runat="server" />
<h3><asp:Literal id="ShowTitle" runat="server" /></h3>
<p><asp:Literal id="ShowMessage" runat="server" /></p>
<asp:HyperLink id="GoLink" runat="server" />
