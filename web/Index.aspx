<%@ Page Language="C#" %>
<html>
<head><DorraRo:PageTitle runat="server" /><DorraRo:Style runat="server" /></head>
<body>
<form runat="server">
<DorraRo:Header runat="server" />
<DorraRo:BreadCrumb runat="server" GoToPageName="true" PageName="首页" />
<DorraRo:BoardMain runat="server" />
<DorraRo:Index runat="server" />
<DorraRo:UserOnline runat="server" />
<DorraRo:Links runat="server" />
<DorraRo:Footer runat="server" />
</form>
</body>
</html>
