public partial class Maestros_PopUp
{
    protected System.Web.UI.WebControls.Button btn_Cancelar;
}
