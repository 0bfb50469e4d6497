<%@ Control Language="C#" %>
<asp:Panel id="InputID" runat="server">
  <p>用户名 <asp:TextBox id="UserName" runat="server" /></p>
  <p>验证码 <asp:TextBox id="ChkCode" runat="server" /> <img src="CaptchaImage.aspx" alt="验证码" /></p>
  <DorraRo:NewButton id="Submit" runat="server" Text="下一步" />
</asp:Panel>
<asp:Panel id="InputAnswer" runat="server">
  <p>用户名 <asp:Literal id="ShowUserName" runat="server" /></p>
  <p>问题 <asp:Literal id="Question" runat="server" /></p>
  <p>答案 <asp:TextBox id="Answer" runat="server" /></p>
  <p>验证码 <asp:TextBox id="ChkCodeAnswer" runat="server" /> <img src="CaptchaImage.aspx" alt="验证码" /></p>
  <DorraRo:NewButton id="SubmitAnswer" runat="server" Text="取回密码" />
</asp:Panel>
<asp:Panel id="ChangePassOK" runat="server">
  <p><asp:Literal id="ShowUserNameOK" runat="server" /> 的新密码：<asp:Literal id="Password" runat="server" /></p>
</asp:Panel>
