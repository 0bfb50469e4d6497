<%@ Control Language="C#" %>
<h1><asp:Literal id="BBSName" runat="server" /></h1>
<p>欢迎 <asp:Literal id="UserName" runat="server" /> | 短消息 <asp:Literal id="MessageCount" runat="server" />
  | <a href="Index.aspx">首页</a> | <a href="Search.aspx">搜索</a> | <a href="WhosOnline.aspx">在线</a>
  | <a href="login.aspx">登录</a> | <a href="Register.aspx">注册</a> | <a href="logout.aspx">退出</a>
  <asp:PlaceHolder id="ShowLoginAdmin" runat="server"> | 管理</asp:PlaceHolder></p>
