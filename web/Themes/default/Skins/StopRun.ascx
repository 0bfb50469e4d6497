<%@ Control Language="C#" %>
<asp:Image id="ShowImg" runat="server" />
<h3><asp:Literal id="ErrTitle" runat="server" /></h3>
<h4><asp:Literal id="ShowTitle" runat="server" /></h4>
<p><asp:Literal id="ShowMessage" runat="server" /></p>
<asp:HyperLink id="ShowLink" runat="server" />
<asp:HyperLink id="GoLink" runat="server" />
