/*
 * Manages the topic links of one document, whose id comes from the idDoc query string. The grid
 * lists the links with their id, document and topic columns hidden. Selecting a row copies those
 * hidden values into the edit controls and switches to Editar; btn_Nuevo switches to Nuevo with
 * the document id prefilled, and btn_Aceptar inserts or updates according to that mode. The mode
 * lives in ViewState, and CambiarVista shows either the grid panel or the edit panel. Links can be
 * deleted one at a time from the edit panel or in bulk through the grid's check boxes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltavan.SCGDE.BL;
using Caltavan.SCGDE.BE;

public partial class Maestros_TemasIndices_Form : System.Web.UI.Page
{
    #region Atributos
    /// <summary>
    /// Recreated in Page_Load on every request; all data handlers go through it.
    /// </summary>
    private IndicesTemasBL objIndicesTemasBL;
    #endregion

    #region Propiedades

    /// <summary>
    /// Kept in ViewState, and an unset value reads as Vista; btn_Aceptar inserts only in Nuevo and
    /// updates only in Editar.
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
    /// The grid and the topic list are bound only on the first request; postbacks keep them from
    /// ViewState.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Util.ValidarUsuarioAcceso("TemasIndices_Form.aspx");
        objIndicesTemasBL = new IndicesTemasBL();
        Master.SetMapPath("Catalogacion >  Gestionar Indices");
        if (!IsPostBack)
        {
            CargarData();
            CargarCombos();
        }
    }

    /// <summary>
    /// The value field IdTema is what LeerEntidad later converts to an integer.
    /// </summary>
    private void CargarCombos()
    {
        ddl_tema.DataTextField = "descripcion";
        ddl_tema.DataValueField = "IdTema";
        ddl_tema.DataSource = new TemasBL().ListarTemas();
        ddl_tema.DataBind();
        Util.AgregarSeleccione(ddl_tema);
    }

    /// <summary>
    /// Columns 1 to 3 carry the link id, document id and topic id that
    /// gvw_Datos_SelectedIndexChanged reads; they are hidden with CSS so their text is still
    /// rendered.
    /// </summary>
    public void gvw_Datos_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
        {
            e.Row.Cells[1].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[2].Style.Add(HtmlTextWriterStyle.Display, "none");
            e.Row.Cells[3].Style.Add(HtmlTextWriterStyle.Display, "none");
        }
    }
    public void gvw_Datos_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        gvw_Datos.PageIndex = e.NewPageIndex;
        CargarData();
    }
    /// <summary>
    /// idDoc must be present in the query string and must be an integer, otherwise this throws.
    /// </summary>
    private void CargarData()
    {

        int idDoc = Convert.ToInt32(this.Page.Request.QueryString["idDoc"].ToString());
        gvw_Datos.DataSource = objIndicesTemasBL.ListarIndicesTemas(idDoc);
        gvw_Datos.DataBind();
    }

    /// <summary>
    /// The document id is copied into txt_Indice so the new link belongs to the current document,
    /// and the delete button is hidden because there is no row to delete yet.
    /// </summary>
    protected void btn_Nuevo_Click(object sender, EventArgs e)
    {
        modoForm = Modo.Nuevo;
        CambiarVista();
        LimpiarControles();

        txt_Indice.Text = this.Page.Request.QueryString["idDoc"].ToString();
        btn_Eliminar.Visible = false;
        btn_Eliminar.UpdateAfterCallBack = true;
    }

    #region Métodos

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

    /// <summary>
    /// An empty code gives Id 0 and an empty document field gives 0; the topic value is converted
    /// as it stands, so a non-integer selection throws and btn_Aceptar's catch reports it.
    /// </summary>
    private IndicesTemas LeerEntidad()
    {
        IndicesTemas obj = new IndicesTemas();
        obj.Id = txt_Codigo.Text.Equals(string.Empty) ? 0 : Convert.ToInt32(txt_Codigo.Text);
        obj.IdDocumento = txt_Indice.Text.Equals(string.Empty) ? 0 : Convert.ToInt32(txt_Indice.Text);
        obj.IdTema = Convert.ToInt32(ddl_tema.SelectedValue);

        return obj;
    }

    #endregion

    /// <summary>
    /// If the mode is neither Nuevo nor Editar, nothing is saved, yet the form is still cleared and
    /// returned to the grid.
    /// </summary>
    protected void btn_Aceptar_Click(object sender, EventArgs e)
    {
        try
        {
            if (modoForm == Modo.Nuevo)
            {
                objIndicesTemasBL.InsertarIndicesTemas(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeInsercion(), this);
            }
            if (modoForm == Modo.Editar)
            {
                objIndicesTemasBL.ActualizarIndicesTemas(LeerEntidad());
                Mensaje.MessageBox(Constantes.TraerMensajeActualizacion(), this);
            }

            LimpiarControles();
            modoForm = Modo.Vista;
            CambiarVista();
            CargarData();
        }
        catch (Exception ex)
        {
            Mensaje.MessageBox(Constantes.TraerMensajeError(), this);
        }
    }

    /// <summary>
    /// txt_Indice is not cleared, so the document id stays in place for the next new link.
    /// </summary>
    private void LimpiarControles()
    {
        txt_Codigo.Text = string.Empty;
        ddl_tema.SelectedIndex = -1;
    }

    protected void btn_cancelar_Click(object sender, EventArgs e)
    {
        modoForm = Modo.Vista;
        CambiarVista();
    }

    /// <summary>
    /// Clears the selection first because a DropDownList may not have two selected items; if no
    /// item has the value, nothing stays selected.
    /// </summary>
    private void SeleccionarCombo(DropDownList ddl, int value)
    {
        ddl.SelectedIndex = -1;
        if (ddl.Items.FindByValue(value.ToString()) != null)
        {
            ddl.Items.FindByValue(value.ToString()).Selected = true;
        }
    }
    /// <summary>
    /// Reads hidden cells 1 to 3 of the selected row, and cell 3 must hold an integer for the combo
    /// lookup.
    /// </summary>
    protected void gvw_Datos_SelectedIndexChanged(object sender, EventArgs e)
    {

        txt_Codigo.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[1].Text;
        txt_Indice.Text = gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[2].Text;
        SeleccionarCombo(ddl_tema, Convert.ToInt32(gvw_Datos.Rows[gvw_Datos.SelectedIndex].Cells[3].Text));

        modoForm = Modo.Editar;

        CambiarVista();

        btn_Eliminar.Visible = true;
        btn_Eliminar.UpdateAfterCallBack = true;
    }

    /// <summary>
    /// Resets to page 0 first so a shorter list cannot leave the index past the last page, then
    /// flags the grid for the callback response.
    /// </summary>
    private void ActualizarData()
    {
        gvw_Datos.PageIndex = 0;
        CargarData();
        gvw_Datos.UpdateAfterCallBack = true;
    }
    /// <summary>
    /// Leaves this page for Indices_Form.aspx.
    /// </summary>
    protected void btn_Editar_Click(object sender, EventArgs e)
    {

        Response.Redirect("Indices_Form.aspx");
    }

    /// <summary>
    /// The id is converted before the try, so a non-numeric code throws outside the catch.
    /// </summary>
    protected void btn_Eliminar_Click(object sender, EventArgs e)
    {
        int id = Convert.ToInt32(txt_Codigo.Text);

        try
        {

            objIndicesTemasBL.EliminarIndicesTemas(id);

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


    /// <summary>
    /// Deletes each row whose check box, the second control in cell 5, is ticked, using the id in
    /// hidden cell 1. The first failure shows a message and stops the loop; rows deleted before it
    /// stay deleted, and the grid is reloaded either way.
    /// </summary>
    protected void btn_Delete_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < gvw_Datos.Rows.Count; i++)
        {
            if (((CheckBox)gvw_Datos.Rows[i].Cells[5].Controls[1]).Checked)
            {
                try
                {
                    objIndicesTemasBL.EliminarIndicesTemas(Convert.ToInt32(gvw_Datos.Rows[i].Cells[1].Text));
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

    #region contenido del formulario


    /// <summary>
    /// These control fields are declared by hand, and their names must match the control IDs in the
    /// markup.
    /// </summary>
    protected System.Web.UI.WebControls.Label Label4;
    protected Anthem.Button btn_Nuevo;
    protected Anthem.Button btn_Editar;
    protected Anthem.Button btn_Delete;
    protected Anthem.GridView gvw_Datos;
    protected Anthem.Panel pnl_Grid;
    protected Anthem.Button btn_Aceptar;
    protected Anthem.Button btn_cancelar;
    protected Anthem.Button btn_Eliminar;
    protected Anthem.Label Label10;
    protected Anthem.TextBox txt_Codigo;
    protected Anthem.Label Label2;
    protected Anthem.TextBox txt_Indice;
    protected Anthem.Label Label3;
    protected Anthem.DropDownList ddl_tema;
    protected Anthem.RequiredFieldValidator rfv2;
    protected Anthem.ValidationSummary ValidationSummary1;
    protected Anthem.Panel pnl_EditGrid;

    #endregion
}
