<%@ Page Language="C#" Inherits="Maestros_PopUp" %>
<html>
<head><script type="text/javascript">function onClose() { window.close(); }</script></head>
<body>
<form runat="server">
<asp:Button ID="btn_Cancelar" runat="server" Text="Cancelar" />
</form>
</body>
</html>
