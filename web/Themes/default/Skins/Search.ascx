<%@ Control Language="C#" %>
<asp:Panel id="SearchModel" runat="server">
  <p>关键字 <asp:TextBox id="Keyword" runat="server" /> <DorraRo:SearchTypeRedioButtonList id="SearchTP" runat="server" RepeatDirection="Horizontal" />
    <DorraRo:BoardDropDownList id="BDD" runat="server" /> <DorraRo:NewButton id="SearchBtn" runat="server" Text="搜索" /></p>
</asp:Panel>
<asp:Panel id="ShowResult" runat="server">
  <p>找到 <asp:Literal id="FindCount" runat="server" /> 条</p>
  <asp:Repeater id="SearchResultList" runat="server"><ItemTemplate>
    <p><a href="BBSDisp.aspx?ID=<%# DataBinder.Eval(Container.DataItem, "ParentID") %>"><asp:Literal id="Title" runat="server" /></a>
      [<asp:Literal id="BoardName" runat="server" />] <%# DataBinder.Eval(Container.DataItem, "UserName") %></p>
    <div><asp:Literal id="Content" runat="server" /></div>
  </ItemTemplate></asp:Repeater>
  <DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager" runat="server" />
</asp:Panel>
