<%@ Page Language="C#" %>
<html>
<head><DorraRo:PageTitle runat="server" /><DorraRo:Style runat="server" /></head>
<body>
<form runat="server">
<DorraRo:Header runat="server" />
<DorraRo:BreadCrumb runat="server" GoToPageName="true" PageName="会员列表" />
<DorraRo:ControlPanelMenu runat="server" />
<DorraRo:UserList runat="server" />
<DorraRo:Footer runat="server" />
</form>
</body>
</html>
