/*
 * Bulk-loads document indexes from an Excel sheet and a folder of files into the database. Button2
 * saves the uploaded workbook, and LoadData copies its sheet hoja1$ into a new staging table named
 * IMP_ plus a GUID and creates a second staging table for attachments. Both table names and the
 * workbook path stay in ViewState, so this upload must come before btn_Aceptar. btn_Aceptar then
 * inserts one attachment row per file in txtFolder, with a code taken from the file name.
 * CompleteMigration matches attachments to sheet rows by file name, numbers them after the current
 * maxima of Indices and archivos, copies them in and drops the staging tables.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Caltavan.SCGDE.BL;
using Caltavan.SCGDE.BE;
using System.IO;
using System.Data.SqlClient;

public partial class Maestros_Cargas_Form : System.Web.UI.Page
{
    private ArchivosBL objArchivosBL;
    /// <summary>
    /// Name of the attachments staging table, set by LoadData to the main staging name plus
    /// "_Adjuntos"; empty until a workbook has been uploaded.
    /// </summary>
    public string tblTemp_Adjuntos
    {
        get
        {
            if (ViewState["_tblTemp_Adjuntos_"] == null)
            {
                return string.Empty;
            }
            return ViewState["_tblTemp_Adjuntos_"].ToString();
        }
        set
        {
            ViewState["_tblTemp_Adjuntos_"] = value;
        }
    }
    /// <summary>
    /// Name of the staging table that holds the sheet rows: "IMP_" followed by 32 hex digits from a
    /// new GUID, so each upload gets its own table.
    /// </summary>
    public string tblTemp
    {
        get
        {
            if (ViewState["_tblTemp_"] == null)
            {
                return string.Empty;
            }
            return ViewState["_tblTemp_"].ToString();
        }
        set
        {
            ViewState["_tblTemp_"] = value;
        }
    }
    /// <summary>
    /// Server path of the saved workbook; CompleteMigration deletes this file once the data is
    /// copied.
    /// </summary>
    public string strExcelFile
    {
        get
        {
            if (ViewState["_strExcelFile_"] == null)
            {
                return string.Empty;
            }
            return ViewState["_strExcelFile_"].ToString();
        }
        set
        {
            ViewState["_strExcelFile_"] = value;
        }
    }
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

    /// <summary>
    /// txt_ruta is hidden with CSS rather than Visible=false, so it is still rendered and still
    /// posts its value.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Util.ValidarUsuarioAcceso("Archivos_Form.aspx");
        Master.SetMapPath("Catalogacion > Carga Masiva de Indices");
        objArchivosBL = new ArchivosBL();
        txt_ruta.Style.Add(HtmlTextWriterStyle.Display, "none");
    }


    protected void TextBox6_TextChanged(object sender, EventArgs e)
    {

    }

    protected void btn_Continuar_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// The statements run one after another through ExecuteCommand, each on its own connection with
    /// no enclosing transaction. Each step depends on the columns and values the earlier steps
    /// added.
    /// </summary>
    private void CompleteMigration()
    {

        // Sheet rows without an IDDocumento are dropped before any numbering.
        string script = string.Format("Delete from {0} Where IDDocumento is null", tblTemp);
        ExecuteCommand(script);

        // Adds a GUID column and fills it for every row, giving each sheet row a key that
        // attachments can point to before its integer id exists.
        script = string.Format(" Alter Table {0}  Add IdTemp uniqueidentifier ", tblTemp);
        ExecuteCommand(script);

        script = string.Format("update {0} Set IdTemp = newid()", tblTemp);
        ExecuteCommand(script);

        // Each attachment row takes the IdTemp of the sheet row with the same file name. With no
        // match the subquery yields NULL, and more than one matching sheet row makes SQL Server
        // fail the statement.
        script = string.Format("Update {0} Set IDDocumento = (select B.IdTemp From {1} B  where {0}.NombreArchivo = B.Nombre_Archivo)", tblTemp_Adjuntos, tblTemp);
        ExecuteCommand(script);


        // The identity column numbers the remaining sheet rows 1, 2, 3 and so on.
        script = string.Format(" Alter Table {0}  Add Id  int identity(1,1) ", tblTemp);
        ExecuteCommand(script);

        // The new id is the current maximum in indices, plus one, plus the row number; with a
        // maximum of 100 the first row gets 102 and the second 103, and an empty indices table
        // starts at 2.
        script = string.Format("update {0}  Set IdDocumento = (select isnull(max(idDocumento),0)+1 from indices) + Id ", tblTemp);
        ExecuteCommand(script);


        // Joins on the GUID to copy each document's new integer id into the attachment's Id
        // column, which is the second column inserted into archivos below.
        script = string.Format(" Update {0}  Set Id = B.IdDocumento  From {0} A  Inner JOin {1} B On A.IdDocumento = B.IdTemp", tblTemp_Adjuntos, tblTemp);
        ExecuteCommand(script);


        // The insert has no column list, so the nine selected columns must match the count and
        // order of the columns in Indices.
        string Cmd = " Insert Into Indices Select  ";

        Cmd += " IdDOcumento,IdTIpo,IdArea, Titulo,Fecha, ";
        Cmd += " PalabrasClave,destinatario,emisor,numero ";

        Cmd += " From {0} ";

        Cmd = string.Format(Cmd, tblTemp);

        ExecuteCommand(Cmd);

        // Numbers the attachment rows 1, 2, 3 for the id computed in the next insert.
        script = string.Format(" Alter Table {0} add IdTemporal int identity(1,1) ", tblTemp_Adjuntos);
        ExecuteCommand(script);

        // Each file's id is its row number plus the current maximum id in archivos, e.g. a maximum
        // of 50 gives 51, 52 and so on; columns are again matched by position.
        script = string.Format("Insert into archivos select  idtemporal+(select isnull(max(id),0) from archivos),Id,descripcion,ruta,nombrearchivo  from {0} ", tblTemp_Adjuntos);
        ExecuteCommand(script);

        // The staging tables are dropped only after both copies, since the inserts above read from
        // them.
        script = string.Format(" drop table {0}  ", tblTemp_Adjuntos);
        ExecuteCommand(script);

        script = string.Format(" drop table {0}  ", tblTemp);
        ExecuteCommand(script);

        System.IO.File.Delete(this.strExcelFile);

    }

    protected void btn_Cancelar_Click(object sender, EventArgs e)
    {
        txt_ruta.Text = string.Empty;
        txtFolder.Text = string.Empty;
    }

    /// <summary>
    /// Label8 is set twice within one request, so only its last text reaches the browser.
    /// ExecuteMigracion returns true whenever it completes, so CompleteMigration follows unless an
    /// exception is thrown, and the exception's message then replaces the label text.
    /// </summary>
    protected void btn_Aceptar_Click(object sender, EventArgs e)
    {
        try
        {
            Label8.Text = "inicia migracion";
            Label8.UpdateAfterCallBack = true;

            if (this.ExecuteMigracion())
            {
                Label8.Text = "completa migracion";
                Label8.UpdateAfterCallBack = true;

                CompleteMigration();
                Mensaje.MessageBoxRedirect("Datos importados exitosamente", this, "Cargas_Form.aspx");
                Label8.UpdateAfterCallBack = true;
            }
        }
        catch (Exception ex)
        {
            Label8.Text = ex.Message;
            Label8.UpdateAfterCallBack = true;
        }
    }

    /// <summary>
    /// Reads only the files directly inside txtFolder, not its subfolders, and writes one
    /// attachments staging row per file.
    /// </summary>
    private bool ExecuteMigracion()
    {
        //Arma data para asociarla a documento
        string[] files = Directory.GetFiles(txtFolder.Text);

        string cmd, ruta = string.Empty, nota = string.Empty;

        FileInfo fileInf;
        foreach (string fileName in files)
        {
            fileInf = new FileInfo(fileName);
            fileInf.Name.Replace(fileInf.Extension, string.Empty);

            Guid idTemporal = Guid.NewGuid();
            string carpeta = idTemporal.ToString();


            string NombreArchivo = fileInf.Name;
            ruta = fileInf.Name;

            // The SELECT lists parameters as @p1, @p0, @p2, @p3, @p4, so by position each row gets
            // 0, the folder GUID, the document code, the full path and the file name, in the
            // column order of the table copied from archivos_temp.
            cmd = "Insert Into " + tblTemp_Adjuntos;
            cmd += "  select @p1,@p0,@p2,@p3,@p4";

            // Looks for the number marker written with the degree sign first and then with the
            // ordinal indicator; both markers are two characters long, which the +2 below skips.
            int firstIndex = ruta.IndexOf("N°");

            if (firstIndex == -1)
            {
                firstIndex = ruta.IndexOf("Nº");
            }


            int restLength = ruta.Length - firstIndex;

            // A name without a number marker gives no code.
            string CodigoDocumento = firstIndex == -1 ? string.Empty : ruta.Substring(firstIndex + 2, restLength - 2);
            CodigoDocumento = CodigoDocumento.Trim();

            // Keeps at most eight characters of the trimmed text after the marker; "Oficio N°
            // 12345-2010.pdf" gives "12345-20".
            CodigoDocumento = CodigoDocumento.Substring(0, Math.Min(8, CodigoDocumento.Length));

            ExecuteCommand(cmd, carpeta, 0, CodigoDocumento, fileInf.FullName, NombreArchivo);




        }

        return true;

    }


    private void ExecuteMigration()
    {

        string pathFile = new DirectoryInfo(txtFolder.Text).FullName;

        string[] dirs = Directory.GetDirectories(pathFile);

        string cmd, ruta = string.Empty, nota = string.Empty;

        foreach (string directoryName in dirs)
        {

            DirectoryInfo dirInf = new DirectoryInfo(directoryName);

            Guid idTemporal = Guid.NewGuid();
            string carpeta = idTemporal.ToString();

            ruta = string.Empty;
            nota = string.Empty;

            string NombreArchivo, lote;



            string[] allfiles = Directory.GetFiles(directoryName);


            foreach (string _file in allfiles)
            {
                FileInfo fileInf = new FileInfo(_file);
                fileInf.Name.Replace(fileInf.Extension, string.Empty);

                lote = fileInf.Name;

                NombreArchivo = fileInf.Name;
                nota = lote;
                ruta = fileInf.Name;

                cmd = "Insert Into " + tblTemp_Adjuntos;
                cmd += "  select @p1,@p0,@p2,@p3,@p4";

                ExecuteCommand(cmd, carpeta, dirInf.Name, nota, fileInf.FullName, NombreArchivo);
            }



        }


    }

    /// <summary>
    /// Saves the workbook under a new GUID name in the Constantes.Ruta() folder and keeps its path
    /// in ViewState; btn_Aceptar is enabled after LoadData has built the staging tables.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        string newfilename = Guid.NewGuid().ToString().Replace("-", string.Empty) + Path.GetExtension(File2.PostedFile.FileName);
        string basePath = Constantes.Ruta() + "\\" + newfilename;

        File2.PostedFile.SaveAs(basePath);
        strExcelFile = basePath;

        this.LoadData();

        btn_Aceptar.Enabled = true;
    }


    private void LoadData()
    {
        // SQL Server runs the OPENROWSET itself, so the workbook path must be readable from the
        // database server, and the sheet must be named hoja1.
        string cmd = "select * Into {0} FROM OPENROWSET('Microsoft.ACE.OLEDB.12.0', 'Excel 8.0;DATABASE={1}', 'Select * from [hoja1$]')";
        tblTemp = "IMP_" + Guid.NewGuid().ToString().Replace("-", string.Empty);
        // Single quotes in the path are doubled because the path sits inside a SQL string literal.
        cmd = string.Format(cmd, tblTemp, this.strExcelFile.Replace("'", "''"));
        ExecuteCommand(cmd);


        // Each of these columns must exist in the sheet, or its ALTER fails and the upload stops;
        // each becomes nvarchar(510) with one fixed collation.
        cmd = "ALTER TABLE " + tblTemp + " ALTER COLUMN TITULO nvarchar(510) COLLATE  SQL_Latin1_General_CP1_CI_AS";

        ExecuteCommand(cmd);


        cmd = "ALTER TABLE " + tblTemp + " ALTER COLUMN PALABRASCLAVE nvarchar(510) COLLATE  SQL_Latin1_General_CP1_CI_AS";
        ExecuteCommand(cmd);

        cmd = "ALTER TABLE " + tblTemp + " ALTER COLUMN DESTINATARIO nvarchar(510) COLLATE  SQL_Latin1_General_CP1_CI_AS";
        ExecuteCommand(cmd);

        cmd = "ALTER TABLE " + tblTemp + " ALTER COLUMN EMISOR nvarchar(510) COLLATE  SQL_Latin1_General_CP1_CI_AS";
        ExecuteCommand(cmd);

        cmd = "ALTER TABLE " + tblTemp + " ALTER COLUMN NUMERO nvarchar(510) COLLATE  SQL_Latin1_General_CP1_CI_AS";
        ExecuteCommand(cmd);

        cmd = "ALTER TABLE " + tblTemp + " ALTER COLUMN NOMBRE_ARCHIVO nvarchar(510) COLLATE  SQL_Latin1_General_CP1_CI_AS";
        ExecuteCommand(cmd);

        // Derived from the main name, so both tables of one upload share the same GUID suffix.
        this.tblTemp_Adjuntos = tblTemp + "_Adjuntos";


        // SELECT INTO builds the attachments staging table with the column layout of
        // archivos_temp.
        cmd = "select * Into {0} FROM archivos_temp where iddocumento ='00000000-0000-0000-0000-000000000000'";
        cmd = string.Format(cmd, tblTemp_Adjuntos);
        ExecuteCommand(cmd);




    }

    private void ExecuteCommand(string cmdStr, params object[] values)
    {
        using (SqlConnection myConnection = new
          SqlConnection(ConfigurationManager.ConnectionStrings["SIA_DB"].ToString()))
        {
            SqlCommand myCommand = new SqlCommand(cmdStr, myConnection);
            for (int i = 0; i < values.Length; i++)
            {
                myCommand.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            myConnection.Open();
            myCommand.ExecuteNonQuery();
            myConnection.Close();
        }
    }

    #region contenido del formulario

    /// <summary>
    /// These control fields are declared by hand, and their names must match the control IDs in the
    /// markup.
    /// </summary>
    protected Label Label7;
    protected HyperLink HyperLink1;
    protected Anthem.Label Label4;
    protected Anthem.TextBox txtFolder;
    protected Anthem.Label Label2;
    protected Anthem.TextBox txt_ruta;
    protected HtmlInputFile File2;
    protected Button Button2;
    protected Label Label6;
    protected Anthem.Button btn_Aceptar;
    protected Anthem.Button btn_Continuar;
    protected Anthem.Button btn_Aceptar0;
    protected Anthem.Panel pnl_EditGrid;
    protected Anthem.Label Label8;

    #endregion
}
