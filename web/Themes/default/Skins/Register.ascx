<%@ Control Language="C#" %>
<asp:Panel id="RegInfo" runat="server">
  <p>用户名 <asp:TextBox id="UserName" runat="server" />
    <asp:RequiredFieldValidator id="usernameValidator" runat="server" ControlToValidate="UserName" Display="Dynamic" />
    <asp:RegularExpressionValidator id="usernameRegExValidator" runat="server" ControlToValidate="UserName" ValidationExpression="[^.$^{}\[\](|)*+?\\~!@#%&amp;=`;:'&lt;&gt;/,&quot; ]+" Display="Dynamic" /></p>
  <p>密码 <asp:TextBox id="Password" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator id="passwordValidator" runat="server" ControlToValidate="Password" Display="Dynamic" /></p>
  <p>确认密码 <asp:TextBox id="PasswordChk" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator id="passwordChkValidator" runat="server" ControlToValidate="PasswordChk" Display="Dynamic" />
    <asp:CompareValidator id="ComparePassword" runat="server" ControlToValidate="PasswordChk" ControlToCompare="Password" Display="Dynamic" /></p>
  <p>密码提示问题 <asp:TextBox id="Question" runat="server" />
    <asp:RequiredFieldValidator id="questionValidator" runat="server" ControlToValidate="Question" Display="Dynamic" /></p>
  <p>答案 <asp:TextBox id="Answer" runat="server" />
    <asp:RequiredFieldValidator id="answerValidator" runat="server" ControlToValidate="Answer" Display="Dynamic" /></p>
  <p>Email <asp:TextBox id="Email" runat="server" />
    <asp:RequiredFieldValidator id="emailValidator" runat="server" ControlToValidate="Email" Display="Dynamic" />
    <asp:RegularExpressionValidator id="emailRegExValidator" runat="server" ControlToValidate="Email" ValidationExpression="\S+@\S+\.\S+" Display="Dynamic" /></p>
  <p>性别 <DorraRo:SexRedioButtonList id="Sex" runat="server" RepeatDirection="Horizontal" />
    <asp:RequiredFieldValidator id="SexValidator" runat="server" ControlToValidate="Sex" Display="Dynamic" /></p>
  <p>验证码 <asp:TextBox id="ChkCode" runat="server" /> <img src="CaptchaImage.aspx" alt="验证码" />
    <asp:RequiredFieldValidator id="ChkCodeValidator" runat="server" ControlToValidate="ChkCode" Display="Dynamic" /></p>
  <DorraRo:NewButton id="Register" runat="server" Text="注册" />
</asp:Panel>
<asp:Panel id="RegSuc" runat="server" Visible="false">
  <p>注册成功！<asp:Literal id="EmailMsg" runat="server" /> <a href="Index.aspx">进入论坛</a></p>
</asp:Panel>
