<%@ Control Language="C#" %>
<p><a href="Post.aspx?Action=NewTopic&amp;BoardID=<%= DorraRo.Components.BoardContext.Current.BoardID %>">发表新主题</a>
 | <a href="Post.aspx?Action=Poll&amp;BoardID=<%= DorraRo.Components.BoardContext.Current.BoardID %>">发起投票</a>
 | <a href="BBSDigest.aspx?BoardID=<%= DorraRo.Components.BoardContext.Current.BoardID %>">精华区</a></p>
<table>
  <asp:Repeater id="GlobalTopicList" runat="server">
    <ItemTemplate>
      <tr><td>[固顶] <DorraRo:StatusIcon runat="server" IconData="<%# Container.DataItem %>" /> <a href="BBSDisp_<%# DataBinder.Eval(Container.DataItem, "ID") %>.aspx"><%# DataBinder.Eval(Container.DataItem, "Title") %></a></td>
        <td><%# DataBinder.Eval(Container.DataItem, "UserName") %></td></tr>
    </ItemTemplate>
  </asp:Repeater>
  <asp:Repeater id="TopicList" runat="server">
    <ItemTemplate>
      <tr><td><DorraRo:StatusIcon runat="server" IconData="<%# Container.DataItem %>" /> <a href="BBSDisp_<%# DataBinder.Eval(Container.DataItem, "ID") %>.aspx"><%# DataBinder.Eval(Container.DataItem, "Title") %></a></td>
        <td><%# DataBinder.Eval(Container.DataItem, "UserName") %></td>
        <td><%# DataBinder.Eval(Container.DataItem, "Reply") %> / <%# DataBinder.Eval(Container.DataItem, "Hits") %></td></tr>
    </ItemTemplate>
  </asp:Repeater>
</table>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager1" runat="server" />
