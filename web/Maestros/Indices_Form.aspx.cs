/*
 * Maintains catalog index records together with their attached files and their topic links, in one
 * page that switches between a list grid and an edit panel. The form's mode (Ninguno, Nuevo,
 * Editar) and a generated Guid live in ViewState so they survive postbacks, and CambiarVista reads
 * the mode to decide which panels show and what to load. Choosing a grid row or saving a new
 * record puts the record's code in txt_Codigo and switches to Editar, and the file and topic
 * sections then read that code as their parent document id. Controls flagged with
 * UpdateAfterCallBack are the ones re-rendered after an Anthem callback.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Caltavan.Comun.BL;
using Caltavan.SCGDE.BL;
using Caltavan.SCGDE.BE;

public partial class Maestros_Indices_Form : System.Web.UI.Page ,System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// The business objects are not kept between requests; Page_Load creates them on every request,
    /// so each handler uses the instances from its own request.
    /// </summary>
    private IndicesBL objIndicesBL;
    private ArchivosBL objArchivosBL;
    private IndicesTemasBL objIndicesTemasBL;

    /// <summary>
    /// Stored in ViewState as a Guid and read back by parsing its string, and Guid.Empty when
    /// nothing was stored. btn_Nuevo_Click sets a fresh value, and Button4_Click sends it as idDoc
    /// while the record has no numeric code yet.
    /// </summary>
    public Guid IdDocumentoTemporal
    {
        get
        {
            if (ViewState["_IdDoc_"] == null)
                return Guid.Empty;
            return new Guid(ViewState["_IdDoc_"].ToString());
        }
        set
        {
            ViewState["_IdDoc_"] = value;
        }
    }

    /// <summary>
    /// The enum is stored as is and recovered with Enum.Parse of its string form; with nothing
    /// stored it reads as Ninguno, so a first visit shows the list grid.
    /// </summary>
    public Modo modoForm
    {
        get
        {
            if (ViewState["_modoForm_"] == null)
                return Modo.Ninguno;
            return (Modo)Enum.Parse(typeof(Modo), ViewState["_modoForm_"].ToString());
        }
        set
        {
            ViewState["_modoForm_"] = value;
        }
    }

    #region EVENTOS

    #region Inicializador

    protected void Page_Load(object sender, EventArgs e)
    {
        // The access check runs before any other work on every request, postbacks included.
        Util.ValidarUsuarioAcceso("Indices_Form.aspx");
        Master.SetMapPath("Catalogacion > Mantenimiento de Catálogos");
        objIndicesBL = new IndicesBL();
        objArchivosBL = new ArchivosBL();
        objIndicesTemasBL = new IndicesTemasBL();
        // Grid and combos are bound only on the first request; postbacks restore them from
        // ViewState, and binding again would replace the user's selections.
        if (!IsPostBack)
        {
            CargarData();
            CargarCombos();
            
        }
    }
    /// <summary>
    /// Both the list box and the attachments grid are filled from the file list of the document
    /// whose code is in txt_Codigo. Convert.ToInt32 throws a FormatException on empty or
    /// non-numeric text, so callers set txt_Codigo first.
    /// </summary>
    private void CargarArchivos()
    {
        lbx_Archivos.DataTextField = "NombreArchivo";
        lbx_Archivos.DataValueField = "Id";
        lbx_Archivos.DataSource = new ArchivosBL().ListarArchivos(Convert.ToInt32(txt_Codigo.Text));
        lbx_Archivos.DataBind();


        gvw_adjuntos.DataSource = objArchivosBL.ListarArchivos(Convert.ToInt32(txt_Codigo.Text));
        gvw_adjuntos.DataBind();
    }
    /// <summary>
    /// Each combo is bound and then passed to Util.AgregarSeleccione; the topic list reads its text
    /// from a lowercase descripcion field.
    /// </summary>
    private void CargarCombos()
    {
        ddl_Area.DataTextField = "Descripcion";
        ddl_Area.DataValueField = "IdArea";
        ddl_Area.DataSource = new AreasBL().ListarAreas();
        ddl_Area.DataBind();
        Util.AgregarSeleccione(ddl_Area);
        
        this.ddl_TipoDoc.DataTextField = "Descripcion";
        this.ddl_TipoDoc.DataValueField = "IdTipo";
        this.ddl_TipoDoc.DataSource = new TipoDocumentoBL().ListarTipoDocumento();
        this.ddl_TipoDoc.DataBind();
        Util.AgregarSeleccione(ddl_TipoDoc);


        ddl_tema.DataTextField = "descripcion";
        ddl_tema.DataValueField = "IdTema";
        ddl_tema.DataSource = new TemasBL().ListarTemas();
        ddl_tema.DataBind();
        Util.AgregarSeleccione(ddl_tema);

    }

    /// <summary>
    /// Columns 2, 4, 8, 9, 12 and 13 are hidden with CSS in header and data rows, but their cells
    /// stay in the row, so gvw_Datos_SelectedIndexChanged can still read the type id in cell 2, the
    /// area id in cell 4 and the text in cells 8 and 9.
    /// </summary>
    public void gvw_Datos_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {

            e.Row.Cells[2].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[4].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[8].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[9].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[12].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[13].Style.Add(HtmlTextWriterStyle.Display, "none");
        }
    }

    /// <summary>
    /// The grid is bound by hand, so a new page index only shows after CargarData binds it again.
    /// </summary>
    public void gvw_Datos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvw_Datos.PageIndex = e.NewPageIndex;
        CargarData();
    }





    #endregion
    #region Métodos 

    private void CargarData()
    {
        // An empty filter box is sent as 0, so "" becomes 0 and "15" becomes 15; other non-numeric
        // text makes Convert.ToInt32 throw.
        int idIndice = Convert.ToInt32(txt_IndiceCod.Text.Equals(String.Empty) ? "0" : txt_IndiceCod.Text);
        gvw_Datos.DataSource = objIndicesBL.ListarIndices(idIndice);
        gvw_Datos.DataBind();
    }



    private void ocultarMostrarArchivos(bool status)
    {
        lbx_Archivos.Visible = status;
        Label12.Visible = status;
        Button4.Visible = status;
        lbx_Archivos.Visible = false;
        Label12.Visible = false;
        Button4.Visible = false;
        Label12.UpdateAfterCallBack = true;
        Button4.UpdateAfterCallBack = true;
        lbx_Archivos.UpdateAfterCallBack = true;
    }
    #endregion
    #region Botones



    /// <summary>
    /// Nuevo gets a fresh temporary Guid so files can be tied to the record before it has a code;
    /// the delete button is hidden because nothing saved is shown yet.
    /// </summary>
    protected void btn_Nuevo_Click(object sender, EventArgs e)
    {

        modoForm = Modo.Nuevo;
        IdDocumentoTemporal = Guid.NewGuid();
        CambiarVista();
        LimpiarControles();
        btn_Eliminar.Visible = false;
        btn_Eliminar.UpdateAfterCallBack = true;
        ocultarMostrarArchivos(false);
    }

    #endregion
    #region Auxiliares
    /// <summary>
    /// Editar shows the file and topic panels and loads both for the code in txt_Codigo; Nuevo and
    /// Ninguno hide those panels and clear the record fields. Only the two main panels are flagged
    /// for callback refresh here.
    /// </summary>
    private void CambiarVista()
    {
        switch (modoForm)
        {
            case Modo.Nuevo:

                pnl_EditGrid.Visible = true;
                pnl_Grid.Visible = false;
                pArchivos.Visible = false;
                pTemas.Visible = false;
                ActualizarDespuesDeCallBack();

                LimpiarControles();

                break;

            case Modo.Editar:
                pnl_EditGrid.Visible = true;
                pnl_Grid.Visible = false;
                pArchivos.Visible = true;
                pTemas.Visible = true;
                // Both loaders read txt_Codigo, which the insert in btn_Aceptar_Click or the row
                // copy in gvw_Datos_SelectedIndexChanged has already filled.
                CargarArchivos();
                CargarTemas();
                ActualizarDespuesDeCallBack();
                break;

            case Modo.Ninguno:
                pnl_EditGrid.Visible = false;
                pnl_Grid.Visible = true;
                pArchivos.Visible = false;
                pTemas.Visible = false;
                ActualizarDespuesDeCallBack();
                LimpiarControles();




                break;
        }
    }

   
    private void ActualizarDespuesDeCallBack()
    {
        pnl_EditGrid.UpdateAfterCallBack = true;
        pnl_Grid.UpdateAfterCallBack = true;
    }
    protected void TextBox6_TextChanged(object sender, EventArgs e)
    {

    }
   
    private Archivos LeerArchivo()
    {
        Archivos objE = new Archivos();

    
        return objE;

    
    }
    private Archivos_Temp LeerArchivoTemporal()
    {
        Archivos_Temp objE = new Archivos_Temp();

        return objE;
    }

    #endregion
    #endregion

    /// <summary>
    /// An empty code gives IdDocumento 0, the value a new record is read with. Combo values and the
    /// date are converted here, and Convert.ToDateTime throws on empty or unparseable text in the
    /// current culture; btn_Aceptar_Click's catch then shows the generic error.
    /// </summary>
    private Indices LeerEntidad()
    {
        Indices objE = new Indices();
        objE.IdDocumento = txt_Codigo.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_Codigo.Text);
        objE.IdTipo = Convert.ToInt32(ddl_TipoDoc.SelectedValue);
        objE.IdArea = Convert.ToInt32(ddl_Area.SelectedValue);
        objE.Titulo = txt_Titulo.Text;
        objE.Fecha = Convert.ToDateTime(txt_Fecha.Text);
        objE.PalabrasClave = txt_PalabrasClave.Text;
        objE.Destinatario = txt_Destinatario.Text;
        objE.Emisor = txt_Emisor.Text;
        objE.Numero = txt_Numero.Text;
        return objE;
    }



    #region Botones
    protected void btn_Aceptar_Click(object sender, EventArgs e)
    {
        try
        {
            // An insert sets modoForm to Editar; the else keeps the same click from updating
            // the new record again.
            if (modoForm == Modo.Nuevo)
            {

                // The insert returns the new record's code, which the steps below need.
                int id = objIndicesBL.InsertarIndices(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);

              

               

                modoForm = Modo.Editar;
                // The code goes into txt_Codigo before CambiarVista because Editar loads files and
                // topics by that code.
                txt_Codigo.Text = id.ToString();
                CambiarVista();

            }
            else if (modoForm == Modo.Editar)
            {
                objIndicesBL.ActualizarIndices(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeActualizacion(), this);
            }
            
        }
        catch (Exception ex)
        {
            // Any failure, from reading the fields or from the data call, ends here with the mode
            // unchanged, so after a failed insert the form is still in Nuevo.
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
    }



    /// <summary>
    /// Clearing txt_Codigo means a later save reads the record as code 0; SelectedIndex -1 drops
    /// the combo selections. The file and topic inputs are left as they are.
    /// </summary>
    private void LimpiarControles()
    {
        txt_Codigo.Text = string.Empty;
        txt_Destinatario.Text = string.Empty;
        txt_Emisor.Text = string.Empty;
        txt_Fecha.Text = string.Empty;
        txt_Numero.Text = string.Empty;
        txt_PalabrasClave.Text = string.Empty;
        txt_Titulo.Text = string.Empty;
        ddl_TipoDoc.SelectedIndex = -1;
        ddl_Area.SelectedIndex = -1;


        txt_Codigo.UpdateAfterCallBack = true;
        txt_Destinatario.UpdateAfterCallBack = true;
        txt_Emisor.UpdateAfterCallBack = true;
        txt_Fecha.UpdateAfterCallBack = true;
        txt_Numero.UpdateAfterCallBack = true;
        txt_PalabrasClave.UpdateAfterCallBack = true;
        txt_Titulo.UpdateAfterCallBack = true;
        ddl_TipoDoc.UpdateAfterCallBack = true;
        ddl_Area.UpdateAfterCallBack = true;
    }

    protected void btn_cancelar_Click(object sender, EventArgs e)
    {
        // The grid is rebound before the view switches so the list panel shows current data.
        modoForm = Modo.Ninguno;
        CargarData();
        CambiarVista();
    }

    #endregion

    #region Auxiliares
    /// <summary>
    /// The selection is cleared first and then set only if an item with the value exists. For value
    /// 7 with no item "7", nothing is marked selected.
    /// </summary>
    private void SeleccionarCombo(Anthem.DropDownList ddl, int value)
    {
        ddl.SelectedIndex = -1;
        if (ddl.Items.FindByValue(value.ToString()) != null)
            ddl.Items.FindByValue(value.ToString()).Selected = true;
    }
    #endregion


    protected void gvw_Datos_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Cells are read by position: 1 code, 2 type id, 4 area id, 6 title, 7 date, 8 keywords, 9
        // recipient, 10 sender, 11 number, so this order has to follow the grid's columns and the
        // hidden ones in gvw_Datos_RowCreated.
        txt_Codigo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[1].Text;
        SeleccionarCombo(ddl_TipoDoc, Convert.ToInt32(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[2].Text));
        SeleccionarCombo(ddl_Area, Convert.ToInt32(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[4].Text));
        txt_Titulo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[6].Text;
        txt_Fecha.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[7].Text;
        txt_PalabrasClave.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[8].Text;
        txt_Destinatario.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[9].Text;
        txt_Emisor.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[10].Text;
        txt_Numero.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[11].Text;
       
        // The mode is set after the fields are filled because CambiarVista's Editar branch loads
        // files and topics from txt_Codigo.
        modoForm = Modo.Editar;
        CambiarVista();
        btn_Eliminar.Visible = true;
        btn_Eliminar.UpdateAfterCallBack = true;
        CargarArchivos();

        ocultarMostrarArchivos(true);
    }
    /// <summary>
    /// Shows the first page, since the list may have changed size, and flags the grid for refresh
    /// after the callback.
    /// </summary>
    private void ActualizarData()
    {
        gvw_Datos.PageIndex = 0;
        CargarData();
        gvw_Datos.UpdateAfterCallBack = true;
    }

    protected void btn_Editar_Click(object sender, EventArgs e)
    {

            // Runs the list again from page one with the current txt_IndiceCod filter.
            ActualizarData();
      

    }
    protected void btn_Eliminar_Click(object sender, EventArgs e)
    {
        // This conversion sits outside the try. The button is made visible on row selection, which
        // fills txt_Codigo.
        int codigo_doc = Convert.ToInt32(txt_Codigo.Text);

        try
        {
            objIndicesBL.EliminarIndices(codigo_doc);

            Mensaje.MessageBox(Constantes.TraerMensajeEliminacion(), this);

            // After the delete the form goes back to list mode, then the grid is rebound from its
            // first page.
            modoForm = Modo.Ninguno;
            CambiarVista();
            ActualizarData();
        }
        catch (Exception ex)
        {

            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {

    }
    protected void btn_cancelar_Click1(object sender, EventArgs e)
    {
        // Shows the edit panel again and flags it for the callback; btn_Aceptar_Click1 ends by
        // calling this with null arguments.
        pnl_EditGrid.Visible = true;

        pnl_EditGrid.UpdateAfterCallBack = true;
    }
    protected void btn_Aceptar_Click1(object sender, EventArgs e)
    {
        if (modoForm == Modo.Nuevo)
        {
            objArchivosBL.InsertarArchivosTemporal(LeerArchivoTemporal());
        }
        btn_cancelar_Click1(null, null);

    }
    protected void Button4_Click(object sender, EventArgs e)
    {
        // A record in Nuevo has no numeric code yet, so the temporary Guid goes in its place;
        // otherwise the saved code is sent. The value is appended to the query string as is.
        string iddoc = modoForm == Modo.Nuevo ? IdDocumentoTemporal.ToString() : txt_Codigo.Text;

        Response.Redirect("Archivos_Form.aspx?idDoc=" + iddoc);
    }
    protected void ImageButton2_Click(object sender, ImageClickEventArgs e)
    {
        // Each click flips the calendar between shown and hidden.
        if (Calendar1.Visible)
        {
            Calendar1.Visible = false;
        }
        else
        {
            Calendar1.Visible = true;
        }
    }
    protected void Calendar1_SelectionChanged(object sender, EventArgs e)
    {
        // ToShortDateString and the Convert.ToDateTime in LeerEntidad both use the current
        // culture, so the text written here reads back as the same date.
        txt_Fecha.Text = Calendar1.SelectedDate.ToShortDateString();
        txt_Fecha.UpdateAfterCallBack = true;
        Calendar1.Visible = false;
    }
    protected void btn_Delete_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvw_Datos.Rows.Count; i++)
        {

            // The checkbox is read as Controls[1] of cell 14; the cast throws if another kind of
            // control is at that position.
            if (((CheckBox)gvw_Datos.Rows[i].Cells[14].Controls[1]).Checked)
            {
                try
                {
                    // Each checked row is deleted on its own call, so on the first failure the
                    // loop stops and rows deleted before it stay deleted.
                    objIndicesBL.EliminarIndices(Convert.ToInt32(gvw_Datos.Rows[i].Cells[1].Text));
                }
                catch (Exception ex)
                {
                    Mensaje.MessageBox("Error al eliminar, consulte a su administrador", this);
                    // The break still rebinds the grid below after a partial bulk delete.
                    break;
                }
            }

        }

        // The grid is rebound whether or not anything was deleted, and it stays on its current
        // page.
        CargarData();

    }
    public void gvw_adjuntos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // Like the main grid, this one only changes page after it is bound again.
        gvw_adjuntos.PageIndex = e.NewPageIndex;
        CargarArchivos();
    }
    protected void gvw_adjuntos_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Cell 1 holds the file id, 3 the description, 4 the path and 5 the file name, which is
        // hidden by gvw_adjuntos_RowCreated but still read here.
        txt_CodArchivo.Text = gvw_adjuntos.Rows[gvw_adjuntos.SelectedIndex].Cells[1].Text;

        txt_DesArchivo.Text = gvw_adjuntos.Rows[gvw_adjuntos.SelectedIndex].Cells[3].Text;
        // Only the path's column HTML-encodes its text, so the path is decoded before editing; the
        // other cells are copied as they are.
        txt_rutaarchivo.Text = Server.HtmlDecode(gvw_adjuntos.Rows[gvw_adjuntos.SelectedIndex].Cells[4].Text);
        txt_NombreArchivo.Text = gvw_adjuntos.Rows[gvw_adjuntos.SelectedIndex].Cells[5].Text;
        txt_CodArchivo.UpdateAfterCallBack = true;

        txt_DesArchivo.UpdateAfterCallBack = true;
        txt_rutaarchivo.UpdateAfterCallBack = true;
        txt_NombreArchivo.UpdateAfterCallBack = true;

    }
    /// <summary>
    /// Columns 2 and 5 are hidden with CSS only, so gvw_adjuntos_SelectedIndexChanged can still
    /// read the file name from cell 5.
    /// </summary>
    public void gvw_adjuntos_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {

            e.Row.Cells[2].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[5].Style.Add(HtmlTextWriterStyle.Display, "none");
        }
    }
    protected void btn_Aceptararchivo_Click(object sender, EventArgs e)
    {
        try
        {
            // Description is checked before path, and each failed check returns without saving.
            if (txt_DesArchivo.Text == "")
            {
                Mensaje.MessageBox("Ingrese una Descripcion", this);
                return;
            }
            if (txt_rutaarchivo.Text == "")
            {
                Mensaje.MessageBox("Ingrese Ruta", this);
                return;
            }
            // An empty file id means insert and any other value updates that file; either way the
            // parent document is the code in txt_Codigo.
            if (txt_CodArchivo.Text == "")
            {


                objArchivosBL.InsertarArchivos(LeerEntidadArchivo());
                Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);

            }
            else
            {
                objArchivosBL.ActualizarArchivos(LeerEntidadArchivo());
                Mensaje.MessageBox(Constantes.TraerMensajeActualizacion(), this);

            }
            // The inputs are cleared before both file lists are reloaded from the saved data.
            LimpiarControlesArchivo();

            CargarArchivos();
        }
        catch (Exception ex)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
    }
    private void LimpiarControlesArchivo()
    {
        txt_CodArchivo.Text = string.Empty;
        txt_DesArchivo.Text = string.Empty;
        txt_rutaarchivo.Text = string.Empty;



        txt_CodArchivo.UpdateAfterCallBack = true;
        txt_DesArchivo.UpdateAfterCallBack = true;
        txt_rutaarchivo.UpdateAfterCallBack = true;
    }
    /// <summary>
    /// The file name is taken from the path with FileInfo.Name, so "C:\docs\acta.pdf" gives
    /// "acta.pdf" and txt_NombreArchivo is not read. An invalid path can make the FileInfo
    /// constructor throw, and btn_Aceptararchivo_Click's catch handles it.
    /// </summary>
    private Archivos LeerEntidadArchivo()
    {
        Archivos objE = new Archivos();
        objE.Id = txt_CodArchivo.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_CodArchivo.Text);
        objE.IdDocumento = txt_Codigo.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_Codigo.Text);

        objE.Descripcion = txt_DesArchivo.Text;
        objE.Ruta = txt_rutaarchivo.Text;
        System.IO.FileInfo f = new System.IO.FileInfo(txt_rutaarchivo.Text);
        objE.NombreArchivo = f.Name;
        return objE;
    }
    protected void btn_Deletearchivo_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvw_adjuntos.Rows.Count; i++)
        {

            // Same pattern as the record delete, with the checkbox at Controls[1] of cell 7 and
            // the file id in cell 1.
            if (((CheckBox)gvw_adjuntos.Rows[i].Cells[7].Controls[1]).Checked)
            {
                try
                {
                    objArchivosBL.EliminarArchivos(Convert.ToInt32(gvw_adjuntos.Rows[i].Cells[1].Text));
                }
                catch (Exception ex)
                {
                    Mensaje.MessageBox("Error al eliminar, consulte a su administrador", this);
                    break;
                }
            }

        }

        CargarArchivos();
    }
    protected void btn_cancelararchivo_Click(object sender, EventArgs e)
    {
        LimpiarControlesArchivo();
    }

    /// <summary>
    /// Cells 1 to 3 are hidden with CSS only; gvw_Temas_SelectedIndexChanged still reads the link
    /// id from cell 1 and the topic id from cell 3.
    /// </summary>
    public void gvw_Temas_RowCreated(object sender, GridViewRowEventArgs e)
    {

        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {
            e.Row.Cells[1].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[2].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[3].Style.Add(HtmlTextWriterStyle.Display, "none");
            
        }
    }
    private void CargarTemas()
    {
        // The topic links are listed for the record code in txt_Codigo, which has to hold a number
        // here.
        gvw_Temas.DataSource = objIndicesTemasBL.ListarIndicesTemas(Convert.ToInt32(txt_Codigo.Text));
        gvw_Temas.DataBind();
    }
    protected void gvw_Temas_SelectedIndexChanged(object sender, EventArgs e)
    {
        txt_CodTema.Text = gvw_Temas.Rows[gvw_Temas.SelectedIndex].Cells[1].Text;
        // Unlike SeleccionarCombo, SelectedValue is set directly here, so the topic id has to be
        // among the combo's items.
        ddl_tema.SelectedValue = gvw_Temas.Rows[gvw_Temas.SelectedIndex].Cells[3].Text;
        ddl_tema.UpdateAfterCallBack = true;
    }
    public void gvw_Temas_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvw_Temas.PageIndex = e.NewPageIndex;
        CargarTemas();
    }
    /// <summary>
    /// An empty link id means insert and any other value updates that link, always under the record
    /// code in txt_Codigo.
    /// </summary>
    protected void btn_Aceptartema_Click(object sender, EventArgs e)
    {
        try
        {
            if (txt_CodTema.Text == "")
            {


                objIndicesTemasBL.InsertarIndicesTemas(LeerEntidadTemas());
                Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);

            }
            else
            {
                objIndicesTemasBL.ActualizarIndicesTemas(LeerEntidadTemas());
                Mensaje.MessageBox(Constantes.TraerMensajeActualizacion(), this);

            }
            LimpiarControlesTemas();

            CargarTemas();
        }
        catch (Exception ex)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
    }
    private void LimpiarControlesTemas()
    {
        txt_CodTema.Text = string.Empty;
        ddl_tema.SelectedIndex = -1;
        ddl_tema.UpdateAfterCallBack = true;

    }
    private IndicesTemas LeerEntidadTemas()
    {
        IndicesTemas objE = new IndicesTemas();
        // An empty link id gives 0, the value an insert is read with.
        objE.Id = txt_CodTema.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_CodTema.Text);
        objE.IdDocumento = txt_Codigo.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_Codigo.Text);

        objE.IdTema = Convert.ToInt32(ddl_tema.SelectedValue);

        return objE;
    }
    protected void btn_nuevotema_Click(object sender, EventArgs e)
    {
        // Clearing the link id makes the next accept insert a new link.
        LimpiarControlesTemas();
    }
    protected void btn_Deletetema_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvw_Temas.Rows.Count; i++)
        {

            // The checkbox sits at Controls[1] of cell 5 and the link id is in cell 1; the first
            // failed delete stops the loop.
            if (((CheckBox)gvw_Temas.Rows[i].Cells[5].Controls[1]).Checked)
            {
                try
                {
                    objIndicesTemasBL.EliminarIndicesTemas(Convert.ToInt32(gvw_Temas.Rows[i].Cells[1].Text));
                }
                catch (Exception ex)
                {
                    Mensaje.MessageBox("Error al eliminar, consulte a su administrador", this);
                    break;
                }
            }

        }

        CargarTemas();
    }
}
