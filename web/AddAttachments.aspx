<%@ Page Language="C#" %>
<html>
<head><DorraRo:Style runat="server" /></head>
<body>
<form runat="server" enctype="multipart/form-data">
<DorraRo:AddAttachments runat="server" />
</form>
</body>
</html>
