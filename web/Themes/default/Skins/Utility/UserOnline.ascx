<%@ Control Language="C#" %>
<p><asp:Repeater id="UserOnlineImg" runat="server"><ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Description") %> </ItemTemplate></asp:Repeater></p>
<asp:DataList id="UserOnline" runat="server" RepeatDirection="Horizontal">
  <ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Value.UserName") %></ItemTemplate>
</asp:DataList>
