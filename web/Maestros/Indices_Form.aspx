<%@ Page Language="C#" MasterPageFile="~/MasterPages/Logon.master" Inherits="Maestros_Indices_Form" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<anthem:Panel ID="pnl_Grid" runat="server">
Codigo: <asp:TextBox ID="txt_IndiceCod" runat="server" />
<asp:Button ID="btn_Editar" runat="server" Text="Buscar" OnClick="btn_Editar_Click" />
<asp:Button ID="btn_Nuevo" runat="server" Text="Nuevo" OnClick="btn_Nuevo_Click" />
<asp:Button ID="btn_Delete" runat="server" Text="Eliminar" OnClick="btn_Delete_Click" />
<anthem:GridView ID="gvw_Datos" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_Datos_RowCreated"
  OnPageIndexChanging="gvw_Datos_PageIndexChanging" OnSelectedIndexChanged="gvw_Datos_SelectedIndexChanged">
<Columns>
<asp:CommandField ShowSelectButton="true" />
<asp:BoundField DataField="IdDocumento" HeaderText="Codigo" />
<asp:BoundField DataField="IdTipo" />
<asp:BoundField DataField="TipoDocumento" HeaderText="Tipo" />
<asp:BoundField DataField="IdArea" />
<asp:BoundField DataField="Area" HeaderText="Area" />
<asp:BoundField DataField="Titulo" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Titulo" />
<asp:BoundField DataField="Fecha" HeaderText="Fecha" DataFormatString="{0:d}" />
<asp:BoundField DataField="PalabrasClave" HtmlEncode="false" ConvertEmptyStringToNull="false" />
<asp:BoundField DataField="Destinatario" HtmlEncode="false" ConvertEmptyStringToNull="false" />
<asp:BoundField DataField="Emisor" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Emisor" />
<asp:BoundField DataField="Numero" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Numero" />
<asp:HyperLinkField Text="Archivos" DataNavigateUrlFields="IdDocumento" DataNavigateUrlFormatString="Archivos_Form.aspx?idDoc={0}" />
<asp:HyperLinkField Text="Temas" DataNavigateUrlFields="IdDocumento" DataNavigateUrlFormatString="TemasIndices_Form.aspx?idDoc={0}" />
<asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="chk_Sel" runat="server" />
</ItemTemplate></asp:TemplateField>
</Columns>
</anthem:GridView>
</anthem:Panel>
<anthem:Panel ID="pnl_EditGrid" runat="server" Visible="false">
Codigo: <anthem:TextBox ID="txt_Codigo" runat="server" /><br />
Tipo: <anthem:DropDownList ID="ddl_TipoDoc" runat="server" /><br />
Area: <anthem:DropDownList ID="ddl_Area" runat="server" /><br />
Titulo: <anthem:TextBox ID="txt_Titulo" runat="server" /><br />
Fecha: <anthem:TextBox ID="txt_Fecha" runat="server" />
<asp:ImageButton ID="ImageButton2" runat="server" AlternateText="Calendario" OnClick="ImageButton2_Click" />
<asp:Calendar ID="Calendar1" runat="server" Visible="false" OnSelectionChanged="Calendar1_SelectionChanged" /><br />
Palabras clave: <anthem:TextBox ID="txt_PalabrasClave" runat="server" /><br />
Destinatario: <anthem:TextBox ID="txt_Destinatario" runat="server" /><br />
Emisor: <anthem:TextBox ID="txt_Emisor" runat="server" /><br />
Numero: <anthem:TextBox ID="txt_Numero" runat="server" /><br />
<anthem:Label ID="Label12" runat="server" Text="Archivos" />
<anthem:ListBox ID="lbx_Archivos" runat="server" />
<anthem:Button ID="Button4" runat="server" Text="Archivos" OnClick="Button4_Click" />
<asp:Button ID="btn_Aceptar" runat="server" Text="Aceptar" OnClick="btn_Aceptar_Click" />
<asp:Button ID="btn_cancelar" runat="server" Text="Cancelar" OnClick="btn_cancelar_Click" />
<anthem:Button ID="btn_Eliminar" runat="server" Text="Eliminar" OnClick="btn_Eliminar_Click" />
<asp:Panel ID="pArchivos" runat="server">
Archivos<br />
Codigo: <anthem:TextBox ID="txt_CodArchivo" runat="server" />
Descripcion: <anthem:TextBox ID="txt_DesArchivo" runat="server" />
Ruta: <anthem:TextBox ID="txt_rutaarchivo" runat="server" />
Nombre: <anthem:TextBox ID="txt_NombreArchivo" runat="server" />
<asp:Button ID="btn_Aceptararchivo" runat="server" Text="Grabar" OnClick="btn_Aceptararchivo_Click" />
<asp:Button ID="btn_cancelararchivo" runat="server" Text="Limpiar" OnClick="btn_cancelararchivo_Click" />
<asp:Button ID="btn_Deletearchivo" runat="server" Text="Eliminar" OnClick="btn_Deletearchivo_Click" />
<asp:GridView ID="gvw_adjuntos" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_adjuntos_RowCreated"
  OnPageIndexChanging="gvw_adjuntos_PageIndexChanging" OnSelectedIndexChanged="gvw_adjuntos_SelectedIndexChanged">
<Columns>
<asp:CommandField ShowSelectButton="true" />
<asp:BoundField DataField="Id" HeaderText="Codigo" />
<asp:BoundField DataField="IdDocumento" />
<asp:BoundField DataField="Descripcion" HtmlEncode="false" ConvertEmptyStringToNull="false" HeaderText="Descripcion" />
<asp:BoundField DataField="Ruta" ConvertEmptyStringToNull="false" HeaderText="Ruta" />
<asp:BoundField DataField="NombreArchivo" HtmlEncode="false" ConvertEmptyStringToNull="false" />
<asp:HyperLinkField Text="Ver" DataNavigateUrlFields="IdDocumento" DataNavigateUrlFormatString="Archivos_Form.aspx?idDoc={0}" />
<asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="chk_Sel" runat="server" />
</ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
</asp:Panel>
<asp:Panel ID="pTemas" runat="server">
Temas<br />
<asp:TextBox ID="txt_CodTema" runat="server" />
<anthem:DropDownList ID="ddl_tema" runat="server" />
<asp:Button ID="btn_Aceptartema" runat="server" Text="Grabar" OnClick="btn_Aceptartema_Click" />
<asp:Button ID="btn_nuevotema" runat="server" Text="Limpiar" OnClick="btn_nuevotema_Click" />
<asp:Button ID="btn_Deletetema" runat="server" Text="Eliminar" OnClick="btn_Deletetema_Click" />
<asp:GridView ID="gvw_Temas" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_Temas_RowCreated"
  OnPageIndexChanging="gvw_Temas_PageIndexChanging" OnSelectedIndexChanged="gvw_Temas_SelectedIndexChanged">
<Columns>
<asp:CommandField ShowSelectButton="true" />
<asp:BoundField DataField="Id" />
<asp:BoundField DataField="IdDocumento" />
<asp:BoundField DataField="IdTema" />
<asp:BoundField DataField="Tema" HeaderText="Tema" />
<asp:TemplateField><ItemTemplate>
<asp:CheckBox ID="chk_Sel" runat="server" />
</ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
</asp:Panel>
</anthem:Panel>
</asp:Content>
