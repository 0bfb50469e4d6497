<%@ Control Language="C#" %>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<asp:Panel id="ManageView" runat="server">
  <asp:Panel id="Top" runat="server" Visible="false"><p>固顶 <asp:DropDownList id="PinnedPost" runat="server" /> <asp:CheckBox id="GlobalsTop" runat="server" /></p></asp:Panel>
  <asp:Panel id="Shield" runat="server" Visible="false"><asp:RadioButtonList id="ShieldTopic" runat="server" RepeatDirection="Horizontal" /></asp:Panel>
  <asp:Panel id="Lock" runat="server" Visible="false"><asp:RadioButtonList id="LockTopic" runat="server" RepeatDirection="Horizontal" /></asp:Panel>
  <asp:Panel id="Digest" runat="server" Visible="false"><asp:RadioButtonList id="DigestTopic" runat="server" RepeatDirection="Horizontal" /></asp:Panel>
  <asp:Panel id="Move" runat="server" Visible="false"><p>移动到 <DorraRo:BoardDropDownList id="MoveToBoardID" runat="server" /></p></asp:Panel>
  <asp:Panel id="Delete" runat="server" Visible="false"><asp:CheckBox id="DelPost" runat="server" /></asp:Panel>
  <p>理由 <asp:DropDownList id="OperationReason" runat="server" /> <asp:TextBox id="Content" runat="server" /></p>
  <p><asp:CheckBox id="UnOperates" runat="server" /> 魅力 <asp:DropDownList id="Charm" runat="server" /> 金钱 <asp:DropDownList id="Money" runat="server" /> 声望 <asp:DropDownList id="Remark" runat="server" /></p>
  <p><asp:CheckBox id="UsePrivateMessage" runat="server" /> 短消息通知 <asp:TextBox id="MessageContent" runat="server" /></p>
  <DorraRo:NewButton id="SubmitButton" runat="server" Text="提交" />
</asp:Panel>
