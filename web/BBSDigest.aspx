<%@ Page Language="C#" %>
<html>
<head><DorraRo:PageTitle runat="server" /><DorraRo:Style runat="server" /></head>
<body>
<form runat="server">
<DorraRo:Header runat="server" />
<DorraRo:BBSDigest runat="server" />
<DorraRo:BreadCrumb runat="server" PageName="精华区" />
<DorraRo:Footer runat="server" />
</form>
</body>
</html>
