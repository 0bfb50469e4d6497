<%@ Control Language="C#" %>
<DorraRo:Prompts id="ShowMessage" runat="server" Visible="false" />
<p><asp:Image id="UserPhoto" runat="server" /> <asp:Literal id="NoFile" runat="server" /></p>
<p>上传头像 <input type="file" id="PhotoUpload" runat="server" /></p>
<p>或头像地址 <asp:TextBox id="URLPhoto" runat="server" /> 宽 <asp:TextBox id="HeadWidth" runat="server" /> 高 <asp:TextBox id="HeadHeight" runat="server" /></p>
<DorraRo:NewButton id="Update" runat="server" Text="保存" />
