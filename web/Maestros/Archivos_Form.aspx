<%@ Page Language="C#" MasterPageFile="~/MasterPages/Logon.master" Inherits="Maestros_Archivos_Form" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<anthem:Panel ID="pnl_Grid" runat="server">
<asp:Button ID="btn_Nuevo" runat="server" Text="Nuevo" OnClick="btn_Nuevo_Click" />
<asp:Button ID="btn_Delete" runat="server" Text="Eliminar" OnClick="btn_Delete_Click" />
<asp:Button ID="btn_Editar" runat="server" Text="Volver" OnClick="btn_Editar_Click" />
<anthem:GridView ID="gvw_Datos" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_Datos_RowCreated"
  OnPageIndexChanging="gvw_Datos_PageIndexChanging" OnSelectedIndexChanged="gvw_Datos_SelectedIndexChanged" OnRowDeleting="gvw_Datos_RowDeleting">
<Columns>
<asp:CommandField ShowSelectButton="true" />
<asp:BoundField DataField="Id" HeaderText="Codigo" />
<asp:BoundField DataField="IdDocumento" HeaderText="Indice" />
<asp:BoundField DataField="Descripcion" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Descripcion" />
<asp:BoundField DataField="Ruta" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Ruta" />
<asp:BoundField DataField="NombreArchivo" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Archivo" />
<asp:ButtonField CommandName="Delete" Text="Descargar" />
<asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="chk_Sel" runat="server" />
</ItemTemplate></asp:TemplateField>
</Columns>
</anthem:GridView>
</anthem:Panel>
<anthem:Panel ID="pnl_EditGrid" runat="server" Visible="false">
Codigo: <asp:TextBox ID="txt_Codigo" runat="server" /><br />
Indice: <asp:TextBox ID="txt_Indice" runat="server" /><br />
Descripcion: <asp:TextBox ID="txt_Descripcion" runat="server" /><br />
Archivo: <input type="file" onchange="document.getElementById('<%= txt_ruta.ClientID %>').value = this.value" />
<asp:TextBox ID="txt_ruta" runat="server" /><br />
Nombre: <asp:TextBox ID="txt_NombreArchivo" runat="server" /><br />
<asp:Button ID="btn_Aceptar" runat="server" Text="Aceptar" OnClick="btn_Aceptar_Click" />
<asp:Button ID="btn_cancelar" runat="server" Text="Cancelar" OnClick="btn_cancelar_Click" />
<anthem:Button ID="btn_Eliminar" runat="server" Text="Eliminar" OnClick="btn_Eliminar_Click" />
</anthem:Panel>
</asp:Content>
