<%@ Control Language="C#" %>
<h3><asp:Literal id="Title" runat="server" /></h3>
<p>#<asp:Literal id="MsgID" runat="server" /> <asp:Literal id="SendFrom" runat="server" /> <asp:Literal id="UserRole" runat="server" />
  <DorraRo:RankIcon id="UserRankIcon" runat="server" /> <asp:Literal id="SendTime" runat="server" /></p>
<div><asp:Literal id="Content" runat="server" /></div>
<p><asp:ImageButton id="AddReply" runat="server" AlternateText="回复" /> <asp:ImageButton id="Quote" runat="server" AlternateText="引用" />
  <asp:ImageButton id="DelMsg" runat="server" AlternateText="删除" /></p>
