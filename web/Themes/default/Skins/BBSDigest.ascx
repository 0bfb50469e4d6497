<%@ Control Language="C#" %>
<table>
  <asp:Repeater id="DigestList" runat="server">
    <ItemTemplate>
      <tr><td>[精华] <DorraRo:StatusIcon runat="server" IconData="<%# Container.DataItem %>" /> <a href="BBSDisp_<%# DataBinder.Eval(Container.DataItem, "ID") %>.aspx"><%# DataBinder.Eval(Container.DataItem, "Title") %></a></td>
        <td><%# DataBinder.Eval(Container.DataItem, "UserName") %></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager1" runat="server" />
