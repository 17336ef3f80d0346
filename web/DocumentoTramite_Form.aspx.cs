/*
 * Lists the documents for the procedure code in txt_Codigo and uploads a file attachment for it.
 * btn_Nuevo asks TramiteBL for a temporary document id and keeps it in hdnId. btn_Aceptar then
 * saves the posted file to disk under a random name and, only if that worked, inserts a
 * DocumentoAdjunto_Temp row pointing at that id, so btn_Nuevo must run before btn_Aceptar. The
 * mode kept in ViewState decides, through CambiarVista, whether the grid panel or the edit panel
 * is shown, and the handlers that change data rebind the grid through CargarData.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using Caltavan.SGCPD.BL;
using Caltavan.SGCPD.BE;

public partial class DocumentoTramite_Form : System.Web.UI.Page
{
    #region Atributos
    /// <summary>
    /// Created anew in Page_Load on each request, because page instances do not survive between
    /// postbacks; btn_Aceptar and btn_Eliminar rely on it being set before they run.
    /// </summary>
    private DocumentoAdjunto_TempBL objDocumentoAdjunto_TempBL;
    #endregion

    #region Propiedades

    /// <summary>
    /// Kept in ViewState so it survives postbacks; an unset value reads as Vista, and the stored
    /// enum is turned back from its name with Enum.Parse.
    /// </summary>
    public Modo modoForm
    {
        get
        {
            if (ViewState["_modoForm_"] == null)
            {
                return Modo.Vista;
            }
            return (Modo)Enum.Parse(typeof(Modo), ViewState["_modoForm_"].ToString());
        }
        set
        {
            ViewState["_modoForm_"] = value;
        }
    }

    #endregion
    /// <summary>
    /// Hides column 0 for the header and every data row with an inline display:none style, so the
    /// cell is still rendered but not shown.
    /// </summary>
    public void gvw_Datos_RowCreated(object sender, GridViewRowEventArgs e)
    {
        gvw_Datos.PageIndexChanging += new GridViewPageEventHandler(gvw_Datos_PageIndexChanging);
        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {
            e.Row.Cells[0].Style.Add(HtmlTextWriterStyle.Display, "none");
        }
    }

    public void gvw_Datos_PageIndexChanged(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Sends a startup script in the Anthem response that closes the browser window.
    /// </summary>
    protected void btn_Delete_Click(object sender, EventArgs e)
    {
        Anthem.Manager.RegisterStartupScript(this.GetType(), "_close_", "window.close();", true);
    }
    /// <summary>
    /// The access check runs first, and the BL object is built before any event handler runs, since
    /// handlers fire after Page_Load; the grid is bound here only on the first request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Util.ValidarUsuarioAcceso("Modulos_Form.aspx");
        objDocumentoAdjunto_TempBL = new DocumentoAdjunto_TempBL();
        if (!IsPostBack) CargarData();
    }

    /// <summary>
    /// PageIndex must be set before CargarData so the rebind shows the requested page.
    /// </summary>
    public void gvw_Datos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvw_Datos.PageIndex = e.NewPageIndex;
        CargarData();
    }
    /// <summary>
    /// Binds the documents for whatever code txt_Codigo holds at that moment, so the grid follows
    /// changes to that text box.
    /// </summary>
    private void CargarData()
    {

        gvw_Datos.DataSource = new Caltavan.SGCPD.BL.TramiteBL().ListarDocumentos(txt_Codigo.Text);
        gvw_Datos.DataBind();
    }

    /// <summary>
    /// The id goes into a hidden field so it comes back with the later upload postback handled by
    /// btn_Aceptar.
    /// </summary>
    protected void btn_Nuevo_Click(object sender, EventArgs e)
    {
        hdnId.Value = new Caltavan.SGCPD.BL.TramiteBL().TraerIdDocumento_Temp(txt_Codigo.Text);
        CargarData();
    }

    #region Métodos

    /// <summary>
    /// Nuevo and Editar show the edit panel and hide the grid, and Vista does the reverse; every
    /// case also flags both panels so the change reaches the browser in a callback. Any other mode
    /// leaves the panels as they are.
    /// </summary>
    private void CambiarVista()
    {
        switch (this.modoForm)
        {
            case Modo.Nuevo:
                pnl_EditGrid.Visible = true;
                pnl_Grid.Visible = false;
                ActualizarDespuesDeCallBack();
                break;
            case Modo.Editar:
                pnl_EditGrid.Visible = true;
                pnl_Grid.Visible = false;
                ActualizarDespuesDeCallBack();
                break;
            case Modo.Vista:
                pnl_EditGrid.Visible = false;
                pnl_Grid.Visible = true;
                ActualizarDespuesDeCallBack();
                break;
        }
    }

    /// <summary>
    /// Marks both panels to be re-rendered in the Anthem callback response; without it, a Visible
    /// change made during a callback would not show.
    /// </summary>
    private void ActualizarDespuesDeCallBack()
    {
        pnl_EditGrid.UpdateAfterCallBack = true;
        pnl_Grid.UpdateAfterCallBack = true;
    }

    #endregion

    protected void TextBox6_TextChanged(object sender, EventArgs e)
    {

    }

    #region Métodos

    private DocumentoAdjunto_Temp LeerEntidad()
    {
        return null;

    }

    #endregion

    /// <summary>
    /// The stored name is a new GUID without dashes plus the uploaded extension, e.g. "acta.pdf"
    /// becomes 32 hex digits followed by ".pdf", so two uploads with the same name do not overwrite
    /// each other.
    /// </summary>
    protected void btn_Aceptar_Click(object sender, EventArgs e)
    {
        string newfilename = Guid.NewGuid().ToString().Replace("-", string.Empty) + Path.GetExtension(file2.PostedFile.FileName);

        #region
            DocumentoAdjunto_Temp adjunto = new DocumentoAdjunto_Temp();
            // hdnId must hold a GUID string set earlier by btn_Nuevo; this parse runs outside both
            // try blocks.
            adjunto.IdDocumento_Temp = new Guid(hdnId.Value);
            // Path.GetFileName keeps only the name part when the browser sends a full client path.
            adjunto.NombreArchivo = Path.GetFileName(file2.PostedFile.FileName);
            adjunto.NombreInterno = newfilename;
            // Constantes.Ruta() is used as a plain prefix, with no separator added here.
            adjunto.Ruta = Constantes.Ruta() + newfilename;
        

        #endregion

        // The save and the insert sit in separate try blocks, so a failed save is reported and
        // ends the handler before any row is written.
        bool salvoOk = false;

        try
        {
            file2.PostedFile.SaveAs(adjunto.Ruta);
            salvoOk = true;
        }
        catch (Exception ex)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }

        try
        {
            if (!salvoOk)
                return;

            // Reached only after the file is on disk, so the row's Ruta names an existing file.
            objDocumentoAdjunto_TempBL.InsertarDocumentoAdjunto_Temp(adjunto);

            Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);
            // Returns to the grid view and rebinds it so the new attachment appears.
            LimpiarContDocumentoAdjunto_Temp();
            modoForm = Modo.Vista;
            CambiarVista();
            CargarData();


        }
        catch (Exception ex)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }



    }



    private void LimpiarContDocumentoAdjunto_Temp()
    {
    }

    protected void btn_cancelar_Click(object sender, EventArgs e)
    {
        modoForm = Modo.Vista;
        CambiarVista();
    }

    /// <summary>
    /// Cell 0 is hidden, so the code is read from cell 1 of the selected row before the page
    /// switches to edit mode.
    /// </summary>
    protected void gvw_Datos_SelectedIndexChanged(object sender, EventArgs e)
    {

        txt_Codigo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[1].Text;

        modoForm = Modo.Editar;

        CambiarVista();

        btn_Eliminar.Visible = true;
        btn_Eliminar.UpdateAfterCallBack = true;
    }

    /// <summary>
    /// Resets to page 0 before rebinding so a shorter list cannot leave PageIndex past its last
    /// page, then flags the grid for the callback response.
    /// </summary>
    private void ActualizarData()
    {
        gvw_Datos.PageIndex = 0;
        CargarData();
        gvw_Datos.UpdateAfterCallBack = true;
    }
    protected void btn_Editar_Click(object sender, EventArgs e)
    {
        ActualizarData();
    }

    /// <summary>
    /// The code is converted before the try, so empty or non-numeric text throws outside the catch
    /// below.
    /// </summary>
    protected void btn_Eliminar_Click(object sender, EventArgs e)
    {
        int id = Convert.ToInt32(txt_Codigo.Text);

        try
        {

            objDocumentoAdjunto_TempBL.EliminarDocumentoAdjunto_Temp(id);

            Mensaje.MessageBox(Constantes.TraerMensajeEliminacion(), this);
            modoForm = Modo.Vista;
            CambiarVista();
            ActualizarData();
        }
        catch (Exception ex)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
    }

    #region contenido del formulario

    /// <summary>
    /// These control fields are declared by hand, and each name must match a control ID in the
    /// markup.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlHead Head1;
    protected System.Web.UI.WebControls.Label Label1;
    protected Anthem.Button btn_Nuevo;
    protected Anthem.Button btn_Editar;
    protected Anthem.Button btn_Delete;
    protected System.Web.UI.WebControls.HiddenField hdnId;
    protected Anthem.GridView gvw_Datos;
    protected Anthem.Panel pnl_Grid;
    protected Button btn_Aceptar;
    protected Anthem.Button btn_cancelar;
    protected Anthem.Button btn_Eliminar;
    protected Anthem.Label Label10;
    protected Anthem.TextBox txt_Codigo;
    protected Anthem.Label Label3;
    protected HtmlInputFile file2;
    protected Anthem.ValidationSummary ValidationSummary1;

    protected Anthem.Panel pnl_EditGrid;
    protected System.Web.UI.HtmlControls.HtmlForm form1;


    #endregion
}
