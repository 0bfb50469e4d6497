<%@ Control Language="C#" %>
<DorraRo:PostIconRadioButtonList id="PICR" runat="server" RepeatDirection="Horizontal" />
<DorraRo:UBBTextBox id="Content" runat="server" />
<DorraRo:NewButton id="PostButton" runat="server" Text="快速回复" />
