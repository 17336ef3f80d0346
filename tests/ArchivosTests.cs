/*
 * Tests the files form of document 900: adding, editing and deleting file rows, deleting several
 * ticked rows and returning to the index form. When the form is opened from the search with
 * from=1, it instead serves the chosen row's file for download or alerts when that path is
 * missing.
 */
using Xunit;

public class ArchivosTests
{
    /// <summary>
    /// Resets document 900 to a bare index row with no files, so grid positions and counts start
    /// from empty; desde is appended to the query string.
    /// </summary>
    static Navegador Abrir(string desde = "")
    {
        Navegador.Sql("delete from archivos where iddocumento=900; delete from indices where iddocumento=900; insert into indices (iddocumento, titulo) values (900, 'Con archivos')");
        var b = new Navegador();
        b.Abrir("Maestros/Archivos_Form.aspx?idDoc=900" + desde);
        return b;
    }

    static void Agregar(Navegador b, string descripcion, string ruta)
    {
        b.Enviar("btn_Nuevo");
        // Nuevo fills the document field with the idDoc from the query string.
        Assert.Equal("900", b.Valor("txt_Indice"));
        b.Enviar("btn_Aceptar", ("txt_Descripcion", descripcion), ("txt_ruta", ruta));
    }

    [Fact]
    public void AgregaCambiaYElimina()
    {
        var b = Abrir();
        Assert.Contains("Catalogación > Archivos", System.Net.WebUtility.HtmlDecode(b.Html));
        Agregar(b, "Acta", "/srv/docs/acta.pdf");
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        // Cells 2 to 5 are document, description, path and the file name taken from the path's
        // last segment.
        Assert.Equal(new[] { "900", "Acta", "/srv/docs/acta.pdf", "acta.pdf" }, Assert.Single(b.Filas("gvw_Datos"))[2..6]);
        b.Evento("gvw_Datos", "Select$0");
        Assert.Equal("Acta", b.Valor("txt_Descripcion"));
        b.Enviar("btn_Aceptar", ("txt_Descripcion", "Acta firmada"), ("txt_ruta", "/srv/docs/firmada.pdf"));
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        Assert.Equal("Acta firmada|firmada.pdf", Navegador.Sql("select descripcion||'|'||nombrearchivo from archivos where iddocumento=900"));
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Eliminar");
        Assert.Equal("Registro eliminado correctamente", b.Alerta());
        Assert.Empty(b.Filas("gvw_Datos"));
        Agregar(b, "Uno", "/srv/uno.pdf");
        Agregar(b, "Dos", "/srv/dos.pdf");
        Agregar(b, "Tres", "/srv/tres.pdf");
        // Ticking rows 0 and 2 of Uno, Dos and Tres must delete exactly those two.
        b.Enviar("btn_Delete", b.Casilla("gvw_Datos", 0), b.Casilla("gvw_Datos", 2));
        Assert.Equal("Dos", Navegador.Sql("select string_agg(descripcion, ',') from archivos where iddocumento=900"));
        b.Enviar("btn_Editar");
        Assert.EndsWith("/Maestros/Indices_Form.aspx", b.Respuesta.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public void DesdeLaBusquedaDescargaElArchivo()
    {
        string ruta = Path.GetTempFileName();
        File.WriteAllText(ruta, "contenido del acta");
        Abrir();
        // Row 9002 points to a path that does not exist, so downloading it later must raise the
        // not-found alert.
        Navegador.Sql($"insert into archivos values (9001, 900, 'Acta', '{ruta}', 'acta.txt'), (9002, 900, 'Perdido', '/no/existe.txt', 'existe.txt')");
        var b = new Navegador();
        b.Abrir("Maestros/Archivos_Form.aspx?idDoc=900&from=1");
        Assert.DoesNotContain("btn_Nuevo", b.Html);
        Assert.DoesNotContain("btn_Delete", b.Html);
        // With from=1 the grid's Delete command opens the download page instead of deleting, and
        // Descargar_Form gets no query string, so it serves whichever row was last picked here.
        b.Evento("gvw_Datos", "Delete$0");
        Assert.Contains("window.open('Descargar_Form.aspx');", b.Html);
        b.Abrir("Maestros/Descargar_Form.aspx");
        Assert.Equal("contenido del acta", b.Html);
        Assert.Equal("attachment; filename=\"acta.txt\"", b.Respuesta.Content.Headers.GetValues("content-disposition").Single());
        b.Abrir("Maestros/Archivos_Form.aspx?idDoc=900&from=1");
        b.Evento("gvw_Datos", "Delete$1");
        b.Abrir("Maestros/Descargar_Form.aspx");
        Assert.Equal("El archivo no se encuentra en el servidor, revise la ruta", b.Alerta());
        b.Abrir("Maestros/Archivos_Form.aspx?idDoc=900&from=1");
        b.Enviar("btn_Editar");
        Assert.EndsWith("/Reportes/Busqueda_Form.aspx", b.Respuesta.RequestMessage.RequestUri.AbsolutePath);
    }
}
