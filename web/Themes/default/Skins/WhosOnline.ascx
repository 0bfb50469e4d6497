<%@ Control Language="C#" %>
<asp:Repeater id="WhosOnlineList" runat="server"><ItemTemplate>
  <p><%# DataBinder.Eval(Container.DataItem, "UserName") %> <%# DataBinder.Eval(Container.DataItem, "NowAction") %> <%# DataBinder.Eval(Container.DataItem, "LastRefreshTime") %></p>
</ItemTemplate></asp:Repeater>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager1" runat="server" />
