using System.Web.UI.WebControls;

public partial class Maestros_Indices_Form
{
    public new MasterPages_Logon Master { get { return (MasterPages_Logon)base.Master; } }
    protected Anthem.Panel pnl_Grid;
    protected TextBox txt_IndiceCod;
    protected Anthem.GridView gvw_Datos;
    protected Anthem.Panel pnl_EditGrid;
    protected Anthem.TextBox txt_Codigo;
    protected Anthem.DropDownList ddl_TipoDoc;
    protected Anthem.DropDownList ddl_Area;
    protected Anthem.TextBox txt_Titulo;
    protected Anthem.TextBox txt_Fecha;
    protected Calendar Calendar1;
    protected Anthem.TextBox txt_PalabrasClave;
    protected Anthem.TextBox txt_Destinatario;
    protected Anthem.TextBox txt_Emisor;
    protected Anthem.TextBox txt_Numero;
    protected Anthem.Label Label12;
    protected Anthem.ListBox lbx_Archivos;
    protected Anthem.Button Button4;
    protected Anthem.Button btn_Eliminar;
    protected Panel pArchivos;
    protected Anthem.TextBox txt_CodArchivo;
    protected Anthem.TextBox txt_DesArchivo;
    protected Anthem.TextBox txt_rutaarchivo;
    protected Anthem.TextBox txt_NombreArchivo;
    protected GridView gvw_adjuntos;
    protected Panel pTemas;
    protected TextBox txt_CodTema;
    protected Anthem.DropDownList ddl_tema;
    protected GridView gvw_Temas;
}
