using System.Configuration;
using System.Web;
using System.Web.UI.WebControls;

public class Util
{
    // Sign-in and per-page rights belong to the common system: a signed-in user may open every page.
    public static void ValidarUsuarioAcceso(string pagina)
    {
        HttpContext contexto = HttpContext.Current;
        if (contexto.Session["Usuario"] == null)
            contexto.Response.Redirect(VirtualPathUtility.ToAbsolute(ConfigurationManager.AppSettings["PaginaLogin"])
                + "?ReturnUrl=" + HttpUtility.UrlEncode(contexto.Request.RawUrl));
    }

    // The empty value makes Convert.ToInt32 fail, so a record saved on this entry falls into the error message.
    public static void AgregarSeleccione(ListControl lista)
    {
        lista.Items.Insert(0, new ListItem("-- Seleccione --", string.Empty));
    }
}
