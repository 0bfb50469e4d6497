<%@ Page Language="C#" %>
<html>
<head><DorraRo:PageTitle runat="server" /><DorraRo:Style runat="server" /></head>
<body>
<form runat="server">
<DorraRo:Header runat="server" />
<DorraRo:BBSDisp runat="server" />
<DorraRo:BreadCrumb runat="server" />
<DorraRo:Footer runat="server" />
</form>
</body>
</html>
