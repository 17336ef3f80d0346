<%@ Page Language="C#" MasterPageFile="~/MasterPages/Logon.master" Inherits="Maestros_TemasIndices_Form" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<anthem:Panel ID="pnl_Grid" runat="server">
<asp:Label ID="Label4" runat="server" Text="Temas del documento" />
<anthem:Button ID="btn_Nuevo" runat="server" Text="Nuevo" OnClick="btn_Nuevo_Click" />
<anthem:Button ID="btn_Delete" runat="server" Text="Eliminar" OnClick="btn_Delete_Click" />
<anthem:Button ID="btn_Editar" runat="server" Text="Volver" OnClick="btn_Editar_Click" />
<anthem:GridView ID="gvw_Datos" runat="server" AutoGenerateColumns="false" AllowPaging="true" OnRowCreated="gvw_Datos_RowCreated"
  OnPageIndexChanging="gvw_Datos_PageIndexChanging" OnSelectedIndexChanged="gvw_Datos_SelectedIndexChanged">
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
</anthem:GridView>
</anthem:Panel>
<anthem:Panel ID="pnl_EditGrid" runat="server" Visible="false">
<anthem:Label ID="Label10" runat="server" Text="Codigo" /> <anthem:TextBox ID="txt_Codigo" runat="server" /><br />
<anthem:Label ID="Label2" runat="server" Text="Indice" /> <anthem:TextBox ID="txt_Indice" runat="server" /><br />
<anthem:Label ID="Label3" runat="server" Text="Tema" /> <anthem:DropDownList ID="ddl_tema" runat="server" />
<anthem:RequiredFieldValidator ID="rfv2" runat="server" ControlToValidate="ddl_tema" ErrorMessage="Seleccione un tema" Text="*" /><br />
<anthem:ValidationSummary ID="ValidationSummary1" runat="server" />
<anthem:Button ID="btn_Aceptar" runat="server" Text="Aceptar" OnClick="btn_Aceptar_Click" />
<anthem:Button ID="btn_cancelar" runat="server" Text="Cancelar" CausesValidation="false" OnClick="btn_cancelar_Click" />
<anthem:Button ID="btn_Eliminar" runat="server" Text="Eliminar" CausesValidation="false" OnClick="btn_Eliminar_Click" />
</anthem:Panel>
</asp:Content>
