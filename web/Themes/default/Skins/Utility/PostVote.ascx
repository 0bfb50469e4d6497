<%@ Control Language="C#" %>
<asp:Repeater id="ShowVote" runat="server">
  <ItemTemplate>
    <p><asp:CheckBox id="ChkBox" runat="server" /><DorraRo:GroupRadioButton id="RdoBtn" runat="server" />
      <%# DataBinder.Eval(Container.DataItem, "Title") %> (<%# DataBinder.Eval(Container.DataItem, "Num") %>)
      <asp:TextBox id="VoteID" runat="server" style="display:none" Text='<%# DataBinder.Eval(Container.DataItem, "ID") %>' /></p>
  </ItemTemplate>
</asp:Repeater>
<DorraRo:NewButton id="VoteButton" runat="server" Text="投票" />
