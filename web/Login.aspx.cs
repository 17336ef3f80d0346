// Stand-in for the sign-in of the organisation's common system (Caltavan.Comun), which this code does not hold:
// any user name signs in, and every signed-in user may open every page.
using System;
using System.Web.UI.WebControls;

public partial class Login : System.Web.UI.Page
{
    protected TextBox txt_Usuario;

    protected void btn_Ingresar_Click(object sender, EventArgs e)
    {
        if (txt_Usuario.Text.Trim() == string.Empty)
            return;
        Session["Usuario"] = txt_Usuario.Text.Trim();
        Response.Redirect(Request.QueryString["ReturnUrl"] ?? "~/Maestros/Indices_Form.aspx");
    }
}
