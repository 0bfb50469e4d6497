<%@ Control Language="C#" %>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<p>生日 <DorraRo:DatePicker id="BirthDate" runat="server" /></p>
<p>来自 <asp:TextBox id="ComeFrom" runat="server" /></p>
<p>签名</p><DorraRo:UBBTextBox id="Sign" runat="server" />
<DorraRo:NewButton id="UpdateButton" runat="server" Text="保存" />
