<%@ Control Language="C#" %>
<asp:Repeater id="FavoritesList" runat="server"><ItemTemplate>
  <p><DorraRo:SelectCheckBox id="FavCheck" runat="server" /><asp:TextBox id="FavID" runat="server" style="display:none" Text='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
    <a href="../BBSDisp.aspx?ID=<%# DataBinder.Eval(Container.DataItem, "TopicID") %>"><%# DataBinder.Eval(Container.DataItem, "Title") %></a> <%# DataBinder.Eval(Container.DataItem, "PostUserName") %></p>
</ItemTemplate></asp:Repeater>
<p><DorraRo:SelectCheckBox id="CheckAll" runat="server" Text="全选" /> <DorraRo:NewButton id="DelFavBtn" runat="server" Text="删除" /></p>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager" runat="server" />
