<%@ Page Language="C#" Inherits="Login" %>
<%-- Stand-in for the sign-in of the organisation's common system (Caltavan.Comun). --%>
<html>
<body>
<form id="form1" runat="server">
Usuario: <asp:TextBox ID="txt_Usuario" runat="server" />
<asp:Button ID="btn_Ingresar" runat="server" Text="Ingresar" OnClick="btn_Ingresar_Click" />
</form>
</body>
</html>
