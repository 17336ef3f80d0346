<%@ Page Language="C#" MasterPageFile="~/MasterPages/Logon.master" Inherits="Maestros_Cargas_Form" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<anthem:Panel ID="pnl_EditGrid" runat="server">
<asp:Label ID="Label7" runat="server" Text="Carga masiva de indices" />
<asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="Indices_Form.aspx" Text="Volver" /><br />
<anthem:Label ID="Label4" runat="server" Text="Carpeta de archivos" /> <anthem:TextBox ID="txtFolder" runat="server" /><br />
<anthem:Label ID="Label2" runat="server" Text="Libro Excel" /> <anthem:TextBox ID="txt_ruta" runat="server" />
<input type="file" id="File2" runat="server" />
<asp:Button ID="Button2" runat="server" Text="Cargar" OnClick="Button2_Click" />
<asp:Label ID="Label6" runat="server" /><br />
<anthem:Button ID="btn_Aceptar" runat="server" Text="Aceptar" Enabled="false" OnClick="btn_Aceptar_Click" />
<anthem:Button ID="btn_Continuar" runat="server" Text="Continuar" OnClick="btn_Continuar_Click" />
<anthem:Button ID="btn_Aceptar0" runat="server" Text="Cancelar" OnClick="btn_Cancelar_Click" /><br />
<anthem:Label ID="Label8" runat="server" />
</anthem:Panel>
</asp:Content>
