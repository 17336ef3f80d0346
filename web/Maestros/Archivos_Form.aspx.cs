/*
 * Maintains the stored files of one document, whose integer id comes from the idDoc query string
 * on every request. CargarData binds the business layer's list for that id. The edit panel adds or
 * updates a record that LeerEntidad builds from its text boxes, and CambiarVista switches panels
 * from the modoForm value in ViewState. When the from query string is present, the page acts as a
 * viewer: adding and bulk delete are hidden, column 6 is shown, and btn_Editar_Click returns to
 * search or favourites. Downloads go through the grid's delete event, which passes the row's path
 * and name to Descargar_Form.aspx in session state.
 */
#region NameSpaces
using System;
using System.Data;
using System.Web;
using System.IO;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Anthem;
using Caltavan.SCGDE.BE;
using Caltavan.SCGDE.BL;
#endregion

public partial class Maestros_Archivos_Form : System.Web.UI.Page {
  #region Variables
	private ArchivosBL objArchivosBL;
  #endregion
    #region Properties
    /// <summary>
    /// Typed as the logon master page so Page_Load can call SetMapPath on it.
    /// </summary>
    public MasterPages_Logon Master {
      get { return (MasterPages_Logon)base.Master; }

    }
    /// <summary>
    /// Kept in ViewState so the mode survives postbacks; unset means list mode.
    /// </summary>
    public Modo modoForm
	  {
		get
		{
			if (this.ViewState["_modoForm_"] == null)
				return Modo.Listar;
			else
				return (Modo)Enum.Parse(typeof(Modo), this.ViewState["_modoForm_"].ToString());
		}
		set { this.ViewState["_modoForm_"] = value; }
	}
  #endregion

  #region Initialization

    protected void Page_Load(object sender, EventArgs e)
    {

        Util.ValidarUsuarioAcceso("Archivos_Form.aspx");

        Master.SetMapPath("Catalogación > Archivos");

        objArchivosBL = new ArchivosBL();

        // Hidden with CSS on every request rather than made invisible, so the path box is still
        // rendered and its value is posted back with the form.
        txt_ruta.Style.Add(HtmlTextWriterStyle.Display, "none");


        if (!IsPostBack)
        {
            CargarData();

            // Any from value, even an empty one, turns on viewer mode.
            if (this.Page.Request.QueryString["from"] != null)
            {
                btn_Nuevo.Visible = false;
                btn_Delete.Visible = false;
            }
        }
    }

    public void gvw_Datos_RowCreated(object sender, GridViewRowEventArgs e)
    {
        // In viewer mode, hides column 0 and the checkbox column 7 and shows column 6; otherwise
        // column 6 is hidden. Because the hiding is done with CSS, the cell text can still be read
        // by the select, delete and download handlers.
        if ((e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.EmptyDataRow))
        {
            if (this.Page.Request.QueryString["from"] != null)
            {
                e.Row.Cells[0].Style.Add(HtmlTextWriterStyle.Display, "none");
                e.Row.Cells[7].Style.Add(HtmlTextWriterStyle.Display, "none");
                e.Row.Cells[6].Style.Add(HtmlTextWriterStyle.Display, "inline");
            }
            else
            {
                e.Row.Cells[6].Style.Add(HtmlTextWriterStyle.Display, "none");
            }
        }
    }

    #endregion

    #region Eventos

    public void gvw_Datos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvw_Datos.PageIndex = e.NewPageIndex;
        CargarData();
    }
	private void CargarData()
	{
        // idDoc must be present and numeric on every call: "15" binds the files of document 15,
        // while a missing idDoc makes ToString throw on null.
        int idDocumento = Convert.ToInt32(this.Page.Request.QueryString["idDoc"].ToString());
        gvw_Datos.DataSource = objArchivosBL.ListarArchivos(idDocumento);
		gvw_Datos.DataBind();

		
	}

	protected void btn_Nuevo_Click(object sender, EventArgs e)
	{
		modoForm=Modo.Nuevo;
		CambiarVista();
		LimpiarControles();

        // Filled only after LimpiarControles has cleared it, so the new record belongs to the
        // document named in the query string.
        txt_Indice.Text = this.Page.Request.QueryString["idDoc"].ToString();

		btn_Eliminar.Visible = false;
    	btn_Eliminar.UpdateAfterCallBack = true;
	}

	#endregion

	#region MetodoCambiarVista
		private void CambiarVista()
		{
			switch(modoForm)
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

				case Modo.Listar:
					pnl_EditGrid.Visible = false;
					pnl_Grid.Visible = true;
					ActualizarDespuesDeCallBack();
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

		#endregion

	#region Metodo LeerEntidad

		private Archivos LeerEntidad()
		{
			Archivos archivos = new Archivos();
			// An empty code becomes 0, as for a new record; the document id follows the same rule.
			archivos.Id = (txt_Codigo.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_Codigo.Text));
			archivos.IdDocumento = (txt_Indice.Text.Equals(String.Empty) ? 0 : Convert.ToInt32(txt_Indice.Text));
			archivos.Descripcion = txt_Descripcion.Text;
			archivos.Ruta = txt_ruta.Text;

            // FileInfo keeps only the last path segment, so "C:\docs\acta.pdf" gives "acta.pdf".
            // An empty path makes FileInfo throw, which btn_Aceptar_Click catches and reports.
            FileInfo fi = new FileInfo(txt_ruta.Text);

            archivos.NombreArchivo = fi.Name;

			return archivos;

		}
	  #endregion

	#region Barra Metodos SI/NO/Cancel
	protected void btn_Aceptar_Click(object sender, EventArgs e)
	{
		try
		{
			// The two checks are independent. In list mode neither runs, yet the controls are
			// still cleared and the grid reloaded.
			if (modoForm.Equals(Modo.Nuevo))
			{
				objArchivosBL.InsertarArchivos(LeerEntidad());
				Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);
			}
			if (modoForm.Equals(Modo.Editar))
			{
				objArchivosBL.ActualizarArchivos(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeActualizacion(), this);
			}
			LimpiarControles();
			modoForm=Modo.Listar;
			CambiarVista();
			CargarData();
		}
		catch(Exception ex)
		{
           Mensaje.MessageBox(Constantes.TraerMensajeError(), this);    
		}
	}

	private void LimpiarControles()
	{
		txt_Codigo.Text = String.Empty;
		txt_Descripcion.Text = String.Empty;
		txt_Indice.Text = String.Empty;
		txt_NombreArchivo.Text = String.Empty;
		txt_ruta.Text = String.Empty;
	}
	protected void btn_cancelar_Click(object sender, EventArgs e)
	{
		modoForm=Modo.Listar;
		CambiarVista();
	}

	protected void gvw_Datos_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Cells 1 to 5 hold code, document id, description, path and file name, in that order,
		// feeding the boxes that LeerEntidad reads back.
		txt_Codigo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[1].Text;
		txt_Indice.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[2].Text;
		txt_Descripcion.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[3].Text;
		txt_ruta.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[4].Text;
		txt_NombreArchivo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[5].Text;
		modoForm=Modo.Editar;
		CambiarVista();
		btn_Eliminar.Visible = true;
		btn_Eliminar.UpdateAfterCallBack = true;
	}

	private void ActualizarData()
	{
		gvw_Datos.PageIndex = 0;
		CargarData();
		gvw_Datos.UpdateAfterCallBack = true;
	}

	protected void btn_Delete_Click(object sender, EventArgs e)
	{
        for (int i = 0; i < gvw_Datos.Rows.Count; i++)
        {
            // The checkbox is taken as the second control of cell 7, and only the current page's
            // rows are visited. The first failure stops the loop, earlier deletions stay, and the
            // grid reloads either way.
            if (((CheckBox)gvw_Datos.Rows[i].Cells[7].Controls[1]).Checked)
            {
                try
                {
                    objArchivosBL.EliminarArchivos(Convert.ToInt32(gvw_Datos.Rows[i].Cells[1].Text));
                }
                catch (Exception ex)
                {
                    Mensaje.MessageBox("Error al eliminar, consulte a su administrador", this);
                    break;
                }

            }

        }
        CargarData();
	}
	protected void btn_Editar_Click(object sender, EventArgs e)
	{

        // Works as a back button: with from and pagina it goes to favourites, with from alone to
        // search, and otherwise to Indices_Form.aspx.
        if (this.Page.Request.QueryString["from"] != null)
        {
            if (this.Page.Request.QueryString["pagina"] != null)
            {
                Response.Redirect("../Reportes/Favoritos_Form.aspx");
            }
            else
                Response.Redirect("../Reportes/Busqueda_Form.aspx");
        }
        else
            Response.Redirect("Indices_Form.aspx");
		
	}

	protected void btn_Eliminar_Click(object sender, EventArgs e)
	{
		// txt_Codigo holds the id copied from cell 1 when the row was selected.
		int idArchivos = Convert.ToInt32(txt_Codigo.Text);
		try
		{
			objArchivosBL.EliminarArchivos(idArchivos);
            Mensaje.MessageBox(Constantes.TraerMensajeEliminacion(), this);
			modoForm=Modo.Listar;
			CambiarVista();
			ActualizarData();
		}
		catch(Exception ex)
		{
           Mensaje.MessageBox(Constantes.TraerMensajeError(), this);    
		}
	}
	#endregion

    protected void gvw_Datos_RowDeleting(object sender, GridViewDeleteEventArgs e) {
        // Used for downloading, not deleting: the row's path and name go into session under
        // exportFile and file. Descargar_Form.aspx is then opened in a new window to read them,
        // and no business-layer delete is called here.
        String ruta= gvw_Datos.Rows[e.RowIndex].Cells[4].Text;
        String file     = gvw_Datos.Rows[e.RowIndex].Cells[5].Text;
        Session["exportFile"] =ruta;
        Session["file"] = file;

        Anthem.Manager.RegisterClientScriptBlock(this.GetType(), "_msg_", "window.open('Descargar_Form.aspx');", true);

    }
    protected void gvw_Datos_RowCommand(object sender, GridViewCommandEventArgs e) {
        // A pager button's argument is a page, not a row.
        if (e.CommandName.Equals("Page")) return;

        // Any other command carries the row's index on the current page, so "2" means the third
        // row.
        int rowIndex = Convert.ToInt32(e.CommandArgument);
        String idDoc= gvw_Datos.Rows[rowIndex].Cells[0].Text;



    
}
}
