<%@ Control Language="C#" %>
<asp:Repeater id="FileList" runat="server"><ItemTemplate>
  <p><%# DataBinder.Eval(Container.DataItem, "FileName") %> (<%# DataBinder.Eval(Container.DataItem, "FileSize") %>) <%# DataBinder.Eval(Container.DataItem, "AddTime") %></p>
</ItemTemplate></asp:Repeater>
<DorraRo:CurrentPage id="Currentpage" runat="server" /> <DorraRo:Pager id="Pager" runat="server" />
