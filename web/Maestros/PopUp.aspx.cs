/*
 * Wires the cancel button to the browser script function onClose on every load, so clicking it
 * runs that script in the browser.
 */
#region NameSpaces
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.WebControls.WebParts;
	using System.Web.UI.HtmlControls;
	using Anthem;
#endregion

public partial class Maestros_PopUp : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        btn_Cancelar.Attributes.Add("onclick", "javascript:onClose();");
    }
}
