<%@ Control Language="C#" %>
<asp:DataList id="Link" runat="server" RepeatDirection="Horizontal">
  <ItemTemplate><a href="<%# DataBinder.Eval(Container.DataItem, "URL") %>"><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
</asp:DataList>
