<%@ Control Language="C#" %>
<p><asp:Label id="Copyright" runat="server" /> <asp:Label id="Version" runat="server" />
  <asp:Label id="EndTime" runat="server" />s <asp:Label id="QueryNum" runat="server" /> queries <asp:Label id="TotalMemory" runat="server" />KB</p>
