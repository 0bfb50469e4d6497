<%@ Control Language="C#" %>
<p>Email <asp:Literal id="Email" runat="server" /> 发帖 <asp:Literal id="PostNum" runat="server" /> <asp:Literal id="RoleName" runat="server" />
  <DorraRo:RankIcon id="UserRankIcon" runat="server" /> 未读短消息 <asp:Literal id="NoReadMessage" runat="server" /></p>
<ul><asp:Repeater id="NewMessageList" runat="server"><ItemTemplate>
  <li><a href="MessageView.aspx?ID=<%# DataBinder.Eval(Container.DataItem, "ID") %>"><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "SendFrom") %></li>
</ItemTemplate></asp:Repeater></ul>
