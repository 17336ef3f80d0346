/*
 * Master page that shows a given path in its lbl_MapPath label through SetMapPath.
 */
using System.Web.UI.WebControls;

public partial class MasterPages_Logon : System.Web.UI.MasterPage
{
    protected Label lbl_MapPath;

    public void SetMapPath(string ruta)
    {
        lbl_MapPath.Text = ruta;
    }
}
