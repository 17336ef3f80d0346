/*
 * Lists and uploads attachments tied to one temporary document, whose Guid arrives as the IdTemp
 * query string and is kept in the hidden field hdnId across postbacks. CargarData loads every
 * attachment from the business layer and keeps those whose IdDocumento_Temp text equals hdnId.
 * btn_Aceptar_Click saves the posted file to disk under a generated name and only then inserts its
 * record. Deletions use the integer id held in hidden grid column 1. The modoForm value in
 * ViewState decides which of the two panels CambiarVista shows, and Anthem callbacks re-render the
 * panels it flags.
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

    using Caltavan.SGCPD.BE;
	using Caltavan.SGCPD.BL;
#endregion

public partial class DocumentoAdjunto_Temp_Form : System.Web.UI.Page
{
  #region Variables
	/// <summary>
	/// Page fields are not kept between requests, so Page_Load creates this anew on every request,
	/// postbacks included. Every event handler that uses it runs after Page_Load.
	/// </summary>
	DocumentoAdjunto_TempBL objDocumentoAdjunto_TempBL;
  #endregion

  #region Properties
	/// <summary>
	/// Kept in ViewState so the mode survives postbacks; when nothing has been stored yet, the page
	/// counts as being in list mode. The enum is read back by parsing its name.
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

      
	public void gvw_Datos_RowCreated(object sender, GridViewRowEventArgs e) {
             gvw_Datos.PageIndexChanging += new GridViewPageEventHandler(gvw_Datos_PageIndexChanging);     
             // Hides columns 0, 1 and 2 with CSS only, so their cells still carry text on the
             // server; btn_Delete_Click and gvw_Datos_SelectedIndexChanged read the attachment id
             // from cell 1.
             if (    (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.EmptyDataRow)) {
                 e.Row.Cells[0].Style.Add(HtmlTextWriterStyle.Display, "none");
                 e.Row.Cells[2].Style.Add(HtmlTextWriterStyle.Display, "none");
                 e.Row.Cells[1].Style.Add(HtmlTextWriterStyle.Display, "none");
             }    
         }

        public void gvw_Datos_PageIndexChanged(object sender, EventArgs e) {


        }

    protected void btn_Delete_Click(object sender, EventArgs e)
    {
        // Only rows on the current grid page are visited. Each checked row is deleted by the
        // integer id in cell 1, taking the checkbox as the second control in cell 4. On the first
        // failure the loop stops, rows already deleted stay deleted, and the grid is reloaded
        // either way.
        for (int i = 0; i < gvw_Datos.Rows.Count; i++)
        {
            if (((CheckBox)gvw_Datos.Rows[i].Cells[4].Controls[1]).Checked)
            {
                try
                {
                    objDocumentoAdjunto_TempBL.EliminarDocumentoAdjunto_Temp(Convert.ToInt32(gvw_Datos.Rows[i].Cells[1].Text));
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

    protected void Page_Load(object sender, EventArgs e)
    {

        Util.ValidarUsuarioAcceso("Modulos_Form.aspx");

        objDocumentoAdjunto_TempBL = new DocumentoAdjunto_TempBL();

        if (!IsPostBack)
        {
            // On the first request only, IdTemp is copied into hdnId so postbacks keep it. An
            // empty IdTemp disables adding and deleting; with no IdTemp at all the buttons are
            // disabled and the grid is never bound.
            if (this.Page.Request.QueryString["IdTemp"] != null)
            {
                hdnId.Value = this.Page.Request.QueryString["IdTemp"].ToString();
                if (hdnId.Value.Equals(String.Empty))
                {
                    btn_Nuevo.Enabled = false;
                    btn_Delete.Enabled = false;
                }
                else
                {
                    btn_Nuevo.Enabled = true;
                    btn_Delete.Enabled = true;
                }
                CargarData();
            }
            else
            {
                btn_Nuevo.Enabled = false;
                btn_Delete.Enabled = false;
            }

            if (this.Page.Request.QueryString["type"] != null)
            {
                String type = this.Page.Request.QueryString["type"].ToString();
                // Compared in lower case, so "ReadOnly" or "READONLY" also hides the new button.
                if (type.ToLower().Equals("readonly"))
                {
                    btn_Nuevo.Visible = false;
                }
            }
        }
    }

    #endregion

    #region Eventos

    public void gvw_Datos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        // The grid keeps no data between requests, so it must be bound again after the page index
        // changes.
        gvw_Datos.PageIndex = e.NewPageIndex;
        CargarData();
    }

    private void CargarData()
    {
        // Filters in memory: a row is kept only when its IdDocumento_Temp, written as text, equals
        // hdnId exactly, so IdTemp must use the same text form that ToString gives. No match
        // leaves the grid empty.
        gvw_Datos.DataSource = objDocumentoAdjunto_TempBL.ListarDocumentoAdjunto_Temp().FindAll(delegate(DocumentoAdjunto_Temp obj)
                               {
                                                return obj.IdDocumento_Temp.ToString().Equals(hdnId.Value) ; 
                                     });
        gvw_Datos.DataBind();
    }

	protected void btn_Nuevo_Click(object sender, EventArgs e)
	{
		// The mode is set before CambiarVista because its switch reads it; the delete button is
		// hidden since a new attachment has nothing to delete yet.
		modoForm=Modo.Nuevo;
		CambiarVista();
		LimpiarContDocumentoAdjunto_Temp();
		btn_Eliminar.Visible = false;
    	btn_Eliminar.UpdateAfterCallBack = true;
	}

	#endregion

	#region MetodoCambiarVista
		private void CambiarVista()
		{
			// Nuevo and Editar show the same edit panel and only Listar shows the grid; any other
			// Modo value changes nothing.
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
			// Flags both panels so the Anthem callback response re-renders them; without this, a
			// visibility change made during a callback would not reach the browser.
			pnl_EditGrid.UpdateAfterCallBack = true;
			pnl_Grid.UpdateAfterCallBack = true;
		}

		protected void TextBox6_TextChanged(object sender, EventArgs e)
		{

		}

		#endregion

	#region Metodo LeerEntidad

		private DocumentoAdjunto_Temp LeerEntidad()
		{
			return null;
		}
	  #endregion

    protected void btn_Aceptar_Click(object sender, EventArgs e) {



        // The stored name is a new Guid's 32 hex digits plus the upload's extension: "informe.pdf"
        // becomes 32 hex characters followed by ".pdf". Two uploads with the same name therefore
        // do not collide, and NombreArchivo keeps the original name.
        String newfilename= Guid.NewGuid().ToString().Replace("-", String.Empty) + System.IO.Path.GetExtension(file2.PostedFile.FileName);
        DocumentoAdjunto_Temp adjunto =  new DocumentoAdjunto_Temp ();

        // hdnId must hold Guid text taken from IdTemp; this line runs outside both try blocks.
        adjunto.IdDocumento_Temp = new Guid(hdnId.Value);
        adjunto.NombreArchivo = System.IO.Path.GetFileName(file2.PostedFile.FileName);
        adjunto.NombreInterno = newfilename;
        // Joined by plain concatenation, so the folder returned by Constantes.Ruta must end with a
        // path separator.
        adjunto.Ruta =Constantes.Ruta() + newfilename;
       Boolean blnguarda = false;
       try
       {
        file2.PostedFile.SaveAs(adjunto.Ruta);
        blnguarda = true;
       }
       catch (Exception ex1)
       {
           Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
       }         
       try
       {
        
        // The record is inserted only after the file is saved, so a failed save writes no row.
        // After success the view returns to the list and the grid reloads to show the new
        // attachment.
        if (blnguarda == true)
        {
            objDocumentoAdjunto_TempBL.InsertarDocumentoAdjunto_Temp(adjunto);
            Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);

            LimpiarContDocumentoAdjunto_Temp();
            modoForm = Modo.Listar;
            CambiarVista();
            CargarData();
        }
		}
		catch(Exception ex)
		{
 
                   Mensaje.MessageBox(Constantes.TraerMensajeError(), this);    
        }
    }







  #region Barra Metodos SI/NO/Cancel
	private void LimpiarContDocumentoAdjunto_Temp()
	{

	}

	protected void btn_cancelar_Click(object sender, EventArgs e)
	{
		modoForm=Modo.Listar;
		CambiarVista();
	}

	protected void gvw_Datos_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Copies the id from hidden cell 1 into txt_Codigo, which btn_Eliminar_Click later
		// converts to the id to delete.
		txt_Codigo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[1].Text;
		modoForm=Modo.Editar;
		CambiarVista();
		btn_Eliminar.Visible = true;
		btn_Eliminar.UpdateAfterCallBack = true;
	}

	private void ActualizarData()
	{
		// Returns to the first page before reloading, since after a deletion the current page may
		// hold fewer rows or none.
		gvw_Datos.PageIndex = 0;
		CargarData();
		gvw_Datos.UpdateAfterCallBack = true;
	}
	protected void btn_Editar_Click(object sender, EventArgs e)
	{
		ActualizarData();
	}

	protected void btn_Eliminar_Click(object sender, EventArgs e)
	{
		int idDocumentoAdjunto_Temp = Convert.ToInt32(txt_Codigo.Text);
		try
		{
			// On success the view goes back to the list and the grid reloads from page 0; on
			// failure the edit panel stays open.
			objDocumentoAdjunto_TempBL.EliminarDocumentoAdjunto_Temp(idDocumentoAdjunto_Temp);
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

  protected void hdnId_ValueChanged(object sender, EventArgs e) {

  }
  protected void Button1_Click(object sender, EventArgs e) {
       // Registered through Anthem so the script runs in the browser when the response arrives,
       // closing the window this page was opened in.
       Anthem.Manager.RegisterStartupScript(this.GetType(), "_close_", "window.close();", true);


  }
}
