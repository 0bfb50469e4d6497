<%@ Control Language="C#" %>
<asp:Repeater id="Repeater1" runat="server">
  <ItemTemplate>
    <h3><%# DataBinder.Eval(Container.DataItem, "BoardGroupName") %></h3>
    <table>
      <DorraRo:BoardRepeater runat="server" BoardGroupID='<%# DataBinder.Eval(Container.DataItem, "BoardGroupID") %>'>
        <ItemTemplate>
          <tr>
            <td><a href="BBSList.aspx?BoardID=<%# DataBinder.Eval(Container.DataItem, "BoardID") %>"><%# DataBinder.Eval(Container.DataItem, "BoardName") %></a>
              <%# DataBinder.Eval(Container.DataItem, "Introduce") %></td>
            <td><%# DataBinder.Eval(Container.DataItem, "TopicCount") %> / <%# DataBinder.Eval(Container.DataItem, "ReplyCount") %></td>
            <td><DorraRo:LastPost runat="server" Board='<%# Container.DataItem %>' /></td>
            <td><DorraRo:BoardModerators runat="server" BoardID='<%# DataBinder.Eval(Container.DataItem, "BoardID") %>' /></td>
          </tr>
        </ItemTemplate>
      </DorraRo:BoardRepeater>
    </table>
  </ItemTemplate>
</asp:Repeater>
