/*
 * Sends a server file to the browser as a download, taking its path and download name from session
 * values, or, if the file is missing, registers a script that alerts and closes the window.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Maestros_Descargar_Form : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both session keys must be set before this page loads, since ToString on a missing entry
        // throws.
        String rutaFile = Session["exportFile"].ToString();
        String filename = Session["file"].ToString();

        System.IO.FileInfo file = new System.IO.FileInfo(rutaFile);

        if (!file.Exists)
        {
            ClientScript.RegisterClientScriptBlock(this.GetType(), "_msg_",
            String.Format("alert('{0}');window.close();", "El archivo no se encuentra en el servidor, revise la ruta"), true);

            return;
        }

        // The name is quoted, so a name with spaces or commas reaches the browser whole.
        Response.AppendHeader("content-disposition", "attachment; filename=\"" + filename + "\"");
        Response.WriteFile(rutaFile);
        // Ending the response here keeps the page's own markup from being appended after the file
        // bytes.
        Response.End();
    }
}
