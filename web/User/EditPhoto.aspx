<%@ Page Language="C#" %>
<html>
<head><DorraRo:PageTitle runat="server" /><DorraRo:Style runat="server" /></head>
<body>
<form runat="server" enctype="multipart/form-data">
<DorraRo:Header runat="server" />
<DorraRo:BreadCrumb runat="server" GoToPageName="true" PageName="头像" />
<DorraRo:ControlPanelMenu runat="server" />
<DorraRo:EditPhoto runat="server" />
<DorraRo:Footer runat="server" />
</form>
</body>
</html>
