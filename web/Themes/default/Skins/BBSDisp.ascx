<%@ Control Language="C#" %>
<script src="/js/menu.js"></script>
<h2><asp:Literal id="Topic" runat="server" /></h2>
<p>回复 <asp:Literal id="ReplyNum" runat="server" /> 点击 <asp:Literal id="HitNum" runat="server" />
  <asp:LinkButton id="SaveFavBtn" runat="server" />
  <a href="Post.aspx?Action=Reply&amp;ID=<%= DorraRo.Components.BoardContext.Current.ID %>">回复</a></p>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<DorraRo:PostVote id="PostVote1" runat="server" />
<asp:Repeater id="Repeater1" runat="server">
  <ItemTemplate>
    <div class="post">
      <p><asp:Literal id="Layer" runat="server" /> <%# DataBinder.Eval(Container.DataItem, "UserName") %>
        <asp:Image id="UserPhoto" runat="server" /> <%# DataBinder.Eval(Container.DataItem, "PostTime") %>
        <DorraRo:DivLayerMenu id="DLMenu" runat="server" Text="管理" /></p>
      <h4><%# DataBinder.Eval(Container.DataItem, "Title") %></h4>
      <div><asp:Literal id="Content" runat="server" /></div>
    </div>
  </ItemTemplate>
</asp:Repeater>
<asp:Panel id="SoList" runat="server">
  <asp:Repeater id="Repeater2" runat="server">
    <ItemTemplate><p><asp:Literal id="SoContent" runat="server" /></p></ItemTemplate>
  </asp:Repeater>
</asp:Panel>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager1" runat="server" />
<DorraRo:QuickReply id="UserQuickReply" runat="server" />
