<%@ Page Language="C#" %>
<html>
<head><DorraRo:PageTitle runat="server" /><DorraRo:Style runat="server" /></head>
<body>
<form runat="server">
<DorraRo:Header runat="server" />
<DorraRo:BreadCrumb runat="server" GoToPageName="true" PageName="个人资料" />
<DorraRo:ControlPanelMenu runat="server" />
<DorraRo:PersonalDetails runat="server" />
<DorraRo:Footer runat="server" />
</form>
</body>
</html>
