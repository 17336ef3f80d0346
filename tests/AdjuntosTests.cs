/*
 * Drives the temporary attachments form and the procedure documents form through Navegador. Files
 * are uploaded as multipart posts, rows are removed either by ticking their boxes or by selecting
 * them, and results are read from the grids, the page alerts and the database through psql.
 */
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

public class AdjuntosTests
{
    /// <summary>
    /// Presses Aceptar with the text sent as UTF-8 bytes in the file2 upload field under the given
    /// file name.
    /// </summary>
    static void Subir(Navegador b, string nombre, string contenido) =>
        b.Postear("btn_Aceptar", "file2", nombre, Encoding.UTF8.GetBytes(contenido));

    [Fact]
    public void SubeEliminaYCierraLosAdjuntosDeUnGuid()
    {
        string id = Guid.NewGuid().ToString();
        // A row filed under another Guid must stay out of this Guid's grid, which the single-row
        // check below relies on.
        Navegador.Sql($"insert into documentoadjunto_temp values (99, '{Guid.NewGuid()}', 'otro.txt', 'otro.txt', '/tmp/otro.txt')");
        var b = new Navegador();
        b.Abrir("DocumentoAdjunto_Temp_Form.aspx?IdTemp=" + id);
        b.Enviar("btn_Nuevo");
        Subir(b, "uno.txt", "primero");
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        var fila = Assert.Single(b.Filas("gvw_Datos"));
        // Cells 2 and 3 hold the Guid and the shown name; cell 0 holds the stored name, 32 hex
        // digits plus the original extension, and cell 1 holds the row id used to look up the
        // saved path.
        Assert.Equal(new[] { id, "uno.txt" }, fila[2..4]);
        Assert.Matches("^[0-9a-f]{32}\\.txt$", fila[0]);
        Assert.Equal("primero", File.ReadAllText(Navegador.Sql("select ruta from documentoadjunto_temp where id=" + fila[1])));
        b.Enviar("btn_Nuevo");
        Subir(b, "dos.txt", "segundo");
        Assert.Equal(new[] { "uno.txt", "dos.txt" }, b.Filas("gvw_Datos").Select(f => f[3]));
        b.Enviar("btn_Delete", b.Casilla("gvw_Datos", 0));
        Assert.Equal(new[] { "dos.txt" }, b.Filas("gvw_Datos").Select(f => f[3]));
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Eliminar");
        Assert.Equal("Registro eliminado correctamente", b.Alerta());
        Assert.Empty(b.Filas("gvw_Datos"));
        Assert.Equal("0", Navegador.Sql($"select count(*) from documentoadjunto_temp where iddocumento_temp='{id}'"));
        b.Enviar("Button1");
        Assert.Contains("window.close();", b.Html);
    }

    [Fact]
    public void SinGuidNoSeAgregaYSoloLecturaOcultaNuevo()
    {
        var b = new Navegador();
        b.Abrir("DocumentoAdjunto_Temp_Form.aspx");
        Assert.Contains("disabled", Regex.Match(b.Html, "<input[^>]*btn_Nuevo\"[^>]*>").Value);
        Assert.Contains("disabled", Regex.Match(b.Html, "<input[^>]*btn_Delete\"[^>]*>").Value);
        b.Abrir("DocumentoAdjunto_Temp_Form.aspx?IdTemp=" + Guid.NewGuid() + "&type=readonly");
        Assert.DoesNotContain("btn_Nuevo", b.Html);
        Assert.DoesNotContain("disabled", Regex.Match(b.Html, "<input[^>]*btn_Delete\"[^>]*>").Value);
    }

    [Fact]
    public void LosDocumentosDeUnTramite()
    {
        string id = Guid.NewGuid().ToString(), codigo = "T-" + id[..8];
        // The procedure row ties code T-plus-eight-Guid-characters to the Guid, and the attachment
        // takes the next free id, so the documents form finds it by the code typed in txt_Codigo.
        Navegador.Sql($"insert into tramite values ('{codigo}', '{id}'); insert into documentoadjunto_temp values (coalesce((select max(id) from documentoadjunto_temp), 0) + 1, '{id}', 'oficio.pdf', 'x.pdf', '/tmp/x.pdf')");
        var b = new Navegador();
        b.Abrir("DocumentoTramite_Form.aspx");
        b.Enviar("btn_Nuevo", ("txt_Codigo", "T-NINGUNO"));
        Assert.Empty(b.Filas("gvw_Datos"));
        b.Enviar("btn_Nuevo", ("txt_Codigo", codigo));
        Assert.Equal("oficio.pdf", Assert.Single(b.Filas("gvw_Datos"))[2]);
        Subir(b, "anexo.txt", "anexo");
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        Assert.Equal(new[] { "oficio.pdf", "anexo.txt" }, b.Filas("gvw_Datos").Select(f => f[2]));
        Assert.Equal("anexo", File.ReadAllText(Navegador.Sql($"select ruta from documentoadjunto_temp where iddocumento_temp='{id}' and nombrearchivo='anexo.txt'")));
        // Row 0 is oficio.pdf, so deleting it leaves only the uploaded anexo.txt under the Guid.
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Eliminar");
        Assert.Equal("Registro eliminado correctamente", b.Alerta());
        Assert.Equal("anexo.txt", Navegador.Sql($"select string_agg(nombrearchivo, ',') from documentoadjunto_temp where iddocumento_temp='{id}'"));
        // Delete with no box ticked still ends with the page closing its window.
        b.Enviar("btn_Delete");
        Assert.Contains("window.close();", b.Html);
    }
}
