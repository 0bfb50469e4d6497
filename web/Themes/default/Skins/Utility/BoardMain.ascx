<%@ Control Language="C#" %>
<asp:Panel id="Logout" runat="server"><a href="login.aspx">登录</a> | <a href="Register.aspx">注册</a></asp:Panel>
<asp:Panel id="Logined" runat="server">
  <asp:Image id="UserPhoto" runat="server" /> <asp:Label id="UserName" runat="server" /> <asp:Label id="UserGrade" runat="server" />
  魅力 <asp:Label id="UserCharm" runat="server" /> 主题 <asp:Label id="UserTopicNum" runat="server" /> 回复 <asp:Label id="UserReplyNum" runat="server" />
</asp:Panel>
