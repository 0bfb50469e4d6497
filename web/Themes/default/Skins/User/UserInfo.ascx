<%@ Control Language="C#" %>
<h3><asp:Literal id="Username" runat="server" /></h3>
<p><asp:Literal id="UserRole" runat="server" /> <DorraRo:RankIcon id="UserRankIcon" runat="server" /> <asp:Literal id="UserStatus" runat="server" /> <asp:Literal id="IsOnline" runat="server" /></p>
<p>Email <asp:Literal id="Email" runat="server" /> | 主页 <asp:Literal id="HomePage" runat="server" /> | QQ <asp:Literal id="OICQ" runat="server" /> | MSN <asp:Literal id="MSN" runat="server" /></p>
<p>生日 <asp:Literal id="BirthDate" runat="server" /> | 来自 <asp:Literal id="From" runat="server" /></p>
<p>签名 <asp:Literal id="Sign" runat="server" /></p>
<p>发帖 <asp:Literal id="PostNum" runat="server" /> 主题 <asp:Literal id="TopicNum" runat="server" /> 精华 <asp:Literal id="DigestNum" runat="server" />
  删除 <asp:Literal id="DeleteNum" runat="server" /> 魅力 <asp:Literal id="Charm" runat="server" /> 金钱 <asp:Literal id="Money" runat="server" /> 声望 <asp:Literal id="Remark" runat="server" /></p>
<p>注册 <asp:Literal id="RegestTime" runat="server" /> 最后登录 <asp:Literal id="LastLoginTime" runat="server" /></p>
