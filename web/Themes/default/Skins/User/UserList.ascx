<%@ Control Language="C#" %>
<p><asp:TextBox id="UserName" runat="server" /> <DorraRo:NewButton id="SearchBtn" runat="server" Text="查找" /></p>
<asp:Repeater id="RepUserList" runat="server"><ItemTemplate>
  <p><a href="UserInfo.aspx?UserName=<%# HttpUtility.UrlEncode((string)DataBinder.Eval(Container.DataItem, "UserName")) %>"><%# DataBinder.Eval(Container.DataItem, "UserName") %></a> <%# DataBinder.Eval(Container.DataItem, "PostNum") %></p>
</ItemTemplate></asp:Repeater>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager1" runat="server" />
