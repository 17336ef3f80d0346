<%@ Page Language="C#" Inherits="Maestros_Descargar_Form" %>
<html>
<body><form runat="server"></form></body>
</html>
