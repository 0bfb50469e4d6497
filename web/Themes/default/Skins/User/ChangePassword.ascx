<%@ Control Language="C#" %>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<p>原密码 <asp:TextBox id="Password" runat="server" TextMode="Password" /></p>
<p>新密码 <asp:TextBox id="NewPassword" runat="server" TextMode="Password" /></p>
<p>密码提示问题 <asp:TextBox id="Question" runat="server" /> 答案 <asp:TextBox id="Answer" runat="server" /></p>
<p>验证码 <asp:TextBox id="CheckCode" runat="server" /> <img src="../CaptchaImage.aspx" alt="验证码" /></p>
<DorraRo:NewButton id="Update" runat="server" Text="保存" />
