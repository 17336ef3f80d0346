using System.Web.UI.WebControls;

public partial class Maestros_Archivos_Form
{
    protected Anthem.Panel pnl_Grid;
    protected Button btn_Nuevo;
    protected Button btn_Delete;
    protected Anthem.GridView gvw_Datos;
    protected Anthem.Panel pnl_EditGrid;
    protected TextBox txt_Codigo;
    protected TextBox txt_Indice;
    protected TextBox txt_Descripcion;
    protected TextBox txt_ruta;
    protected TextBox txt_NombreArchivo;
    protected Anthem.Button btn_Eliminar;
}
