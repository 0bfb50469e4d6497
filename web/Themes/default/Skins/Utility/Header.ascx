<%@ Control Language="C#" %>
<% string root = DorraRo.Components.Globals.Path; %>
<h1><asp:Literal id="BBSName" runat="server" /></h1>
<p>欢迎 <asp:Literal id="UserName" runat="server" /> | <a href="<%= root %>/User/PrivateMessage.aspx?Box=InBox">短消息</a> <asp:Literal id="MessageCount" runat="server" />
  | <a href="<%= root %>/Index.aspx">首页</a> | <a href="<%= root %>/Search.aspx">搜索</a> | <a href="<%= root %>/WhosOnline.aspx">在线</a>
  | <a href="<%= root %>/User/ControlPanel.aspx">控制面板</a> | <a href="<%= root %>/login.aspx">登录</a> | <a href="<%= root %>/Rules.aspx">注册</a>
  | <a href="<%= root %>/logout.aspx">退出</a>
  <asp:PlaceHolder id="ShowLoginAdmin" runat="server"> | 管理</asp:PlaceHolder></p>
