<%@ Page Language="C#" Inherits="DocumentoAdjunto_Temp_Form" %>
<html>
<head runat="server"><title>Documentos adjuntos</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<asp:HiddenField ID="hdnId" runat="server" />
<anthem:Panel ID="pnl_Grid" runat="server">
<anthem:Button ID="btn_Nuevo" runat="server" Text="Nuevo" OnClick="btn_Nuevo_Click" />
<anthem:Button ID="btn_Delete" runat="server" Text="Eliminar" OnClick="btn_Delete_Click" />
<anthem:Button ID="btn_Editar" runat="server" Text="Actualizar" OnClick="btn_Editar_Click" />
<anthem:Button ID="Button1" runat="server" Text="Cerrar" OnClick="Button1_Click" />
<anthem:GridView ID="gvw_Datos" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_Datos_RowCreated"
  OnSelectedIndexChanged="gvw_Datos_SelectedIndexChanged">
<Columns>
<asp:BoundField DataField="NombreInterno" />
<asp:BoundField DataField="Id" />
<asp:BoundField DataField="IdDocumento_Temp" />
<asp:ButtonField CommandName="Select" DataTextField="NombreArchivo" HeaderText="Archivo" />
<asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="chk_Sel" runat="server" />
</ItemTemplate></asp:TemplateField>
</Columns>
</anthem:GridView>
</anthem:Panel>
<anthem:Panel ID="pnl_EditGrid" runat="server" Visible="false">
Codigo: <anthem:TextBox ID="txt_Codigo" runat="server" /><br />
Archivo: <input type="file" id="file2" runat="server" />
<asp:Button ID="btn_Aceptar" runat="server" Text="Aceptar" OnClick="btn_Aceptar_Click" />
<anthem:Button ID="btn_cancelar" runat="server" Text="Cancelar" OnClick="btn_cancelar_Click" />
<anthem:Button ID="btn_Eliminar" runat="server" Text="Eliminar" OnClick="btn_Eliminar_Click" />
</anthem:Panel>
</form>
</body>
</html>
