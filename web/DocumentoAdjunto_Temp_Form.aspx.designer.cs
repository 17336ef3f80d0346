public partial class DocumentoAdjunto_Temp_Form
{
    protected System.Web.UI.WebControls.HiddenField hdnId;
    protected Anthem.Panel pnl_Grid;
    protected Anthem.Button btn_Nuevo;
    protected Anthem.Button btn_Delete;
    protected Anthem.GridView gvw_Datos;
    protected Anthem.Panel pnl_EditGrid;
    protected Anthem.TextBox txt_Codigo;
    protected System.Web.UI.HtmlControls.HtmlInputFile file2;
    protected Anthem.Button btn_Eliminar;
}
