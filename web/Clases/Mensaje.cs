/*
 * Shows a browser alert once the page loads, and can then send the browser to another URL; both
 * texts are JavaScript-encoded so quotes cannot break the script. Both methods register under the
 * same key, so only one message is kept per response.
 */
using System.Web;
using System.Web.UI;

public class Mensaje
{
    public static void MessageBox(string mensaje, Page page)
    {
        page.ClientScript.RegisterStartupScript(typeof(Mensaje), "_msg_", "alert('" + HttpUtility.JavaScriptStringEncode(mensaje) + "');", true);
    }

    public static void MessageBoxRedirect(string mensaje, Page page, string url)
    {
        page.ClientScript.RegisterStartupScript(typeof(Mensaje), "_msg_", "alert('" + HttpUtility.JavaScriptStringEncode(mensaje)
            + "');window.location='" + HttpUtility.JavaScriptStringEncode(url) + "';", true);
    }
}
