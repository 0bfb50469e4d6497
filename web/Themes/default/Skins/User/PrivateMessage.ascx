<%@ Control Language="C#" %>
<h3><asp:Literal id="ShowBox" runat="server" /></h3>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<p>已用 <asp:Literal id="UseSpace" runat="server" /> <asp:Image id="AvailableSpace" runat="server" /></p>
<asp:Repeater id="MessageList" runat="server"><ItemTemplate>
  <p><DorraRo:SelectCheckBox id="MsgCheck" runat="server" /><asp:TextBox id="MsgID" runat="server" style="display:none" Text='<%# DataBinder.Eval(Container.DataItem, "ID") %>' />
    <a href="MessageView.aspx?ID=<%# DataBinder.Eval(Container.DataItem, "ID") %>"><%# DataBinder.Eval(Container.DataItem, "Title") %></a>
    <%# DataBinder.Eval(Container.DataItem, "SendFrom") %> <%# DataBinder.Eval(Container.DataItem, "SendTime") %> <%# (bool)DataBinder.Eval(Container.DataItem, "IsRead") ? "已读" : "未读" %></p>
</ItemTemplate></asp:Repeater>
<p><DorraRo:SelectCheckBox id="CheckAll" runat="server" Text="全选" /> <DorraRo:NewButton id="MakeRead" runat="server" Text="标为已读" />
  <DorraRo:NewButton id="MoveToDelBox" runat="server" Text="删除" /> <DorraRo:NewButton id="Deleted" runat="server" Text="彻底删除" /></p>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager" runat="server" />
