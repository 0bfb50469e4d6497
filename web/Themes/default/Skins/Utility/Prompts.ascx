<%@ Control Language="C#" %>
<asp:Image id="ShowImg" runat="server" /> <b><asp:Literal id="ShowTitle" runat="server" /></b> <asp:Literal id="ShowMessage" runat="server" />
