<%@ Application Language="C#" Inherits="GalviVex.GlobalApplication" %>
