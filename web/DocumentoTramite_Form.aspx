<%@ Page Language="C#" Inherits="DocumentoTramite_Form" %>
<html>
<head id="Head1" runat="server"><title>Documentos del tramite</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<asp:HiddenField ID="hdnId" runat="server" />
<anthem:Panel ID="pnl_Grid" runat="server">
<asp:Label ID="Label1" runat="server" Text="Documentos del tramite" />
<anthem:Button ID="btn_Nuevo" runat="server" Text="Buscar" OnClick="btn_Nuevo_Click" />
<anthem:Button ID="btn_Editar" runat="server" Text="Actualizar" OnClick="btn_Editar_Click" />
<anthem:Button ID="btn_Delete" runat="server" Text="Cerrar" OnClick="btn_Delete_Click" />
<anthem:GridView ID="gvw_Datos" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_Datos_RowCreated"
  OnSelectedIndexChanged="gvw_Datos_SelectedIndexChanged">
<Columns>
<asp:BoundField DataField="IdDocumento_Temp" />
<asp:BoundField DataField="Id" HeaderText="Codigo" />
<asp:ButtonField CommandName="Select" DataTextField="NombreArchivo" HeaderText="Archivo" />
</Columns>
</anthem:GridView>
</anthem:Panel>
<anthem:Panel ID="pnl_EditGrid" runat="server">
<anthem:Label ID="Label10" runat="server" Text="Codigo" /> <anthem:TextBox ID="txt_Codigo" runat="server" /><br />
<anthem:Label ID="Label3" runat="server" Text="Archivo" /> <input type="file" id="file2" runat="server" />
<anthem:ValidationSummary ID="ValidationSummary1" runat="server" />
<asp:Button ID="btn_Aceptar" runat="server" Text="Adjuntar" OnClick="btn_Aceptar_Click" />
<anthem:Button ID="btn_cancelar" runat="server" Text="Cancelar" OnClick="btn_cancelar_Click" />
<anthem:Button ID="btn_Eliminar" runat="server" Text="Eliminar" OnClick="btn_Eliminar_Click" />
</anthem:Panel>
</form>
</body>
</html>
