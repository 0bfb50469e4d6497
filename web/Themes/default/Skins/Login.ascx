<%@ Control Language="C#" %>
<p>用户名 <asp:TextBox id="UserName" runat="server" />
  <asp:RequiredFieldValidator id="usernameValidator" runat="server" ControlToValidate="UserName" Display="Dynamic" /></p>
<p>密码 <asp:TextBox id="Password" runat="server" TextMode="Password" />
  <asp:RequiredFieldValidator id="passwordValidator" runat="server" ControlToValidate="Password" Display="Dynamic" /></p>
<p><asp:CheckBox id="SaveCookie" runat="server" Text="记住我" /> <asp:CheckBox id="Hidden" runat="server" Text="隐身登录" /></p>
<DorraRo:NewButton id="LoginButton" runat="server" Text="登录" />
<DorraRo:NewButton id="RegButton" runat="server" Text="注册" CausesValidation="false" />
