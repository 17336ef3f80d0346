/*
 * Tests the index form: creating records through Crear, refusing a blank type, searching by code
 * and paging, editing and cancelling, deleting, a record's file and subject grids, and filling the
 * date from the calendar. Several tests first empty archivos, indicestemas and indices so their
 * counts and grid positions are exact, which holds because tests run one at a time.
 */
using Xunit;

public class IndicesTests
{
    const string Pagina = "Maestros/Indices_Form.aspx";

    /// <summary>
    /// Opens the form anew, presses Nuevo, fills every field and saves; the returned code is read
    /// from txt_Codigo after the save, and an empty tipo posts no type at all.
    /// </summary>
    static string Crear(Navegador b, string titulo, string tipo = "2")
    {
        b.Abrir(Pagina);
        b.Enviar("btn_Nuevo");
        b.Enviar("btn_Aceptar", ("ddl_TipoDoc", tipo), ("ddl_Area", "1"), ("txt_Titulo", titulo), ("txt_Fecha", "2024-05-01"),
            ("txt_PalabrasClave", "clave"), ("txt_Destinatario", "dest"), ("txt_Emisor", "emisor"), ("txt_Numero", "N-1"));
        return b.Valor("txt_Codigo");
    }

    [Fact]
    public void CreaUnRegistroYQuedaEnEdicion()
    {
        var b = new Navegador();
        string codigo = Crear(b, "Oficio nuevo");
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        Assert.Equal("Oficio nuevo|2|1", Navegador.Sql("select titulo||'|'||idtipo||'|'||idarea from indices where iddocumento=" + codigo));
        // After a save the form stays on the record and shows the file and subject inputs.
        Assert.Contains("txt_DesArchivo", b.Html);
        Assert.Contains("btn_Aceptartema", b.Html);
    }

    [Fact]
    public void ConElTipoEnSeleccioneNoGraba()
    {
        var b = new Navegador();
        string antes = Navegador.Sql("select count(*) from indices");
        Crear(b, "Sin tipo", "");
        Assert.Equal("Ocurrió un error, consulte a su administrador", b.Alerta());
        Assert.Equal(antes, Navegador.Sql("select count(*) from indices"));
    }

    [Fact]
    public void BuscaPorCodigoYPagina()
    {
        // Empties the three tables and adds R1 to R12, so with ten rows to a page Page$2 shows
        // only codes 11 and 12.
        Navegador.Sql("delete from archivos; delete from indicestemas; delete from indices; insert into indices (iddocumento, titulo) select g, 'R'||g from generate_series(1,12) g");
        var b = new Navegador();
        b.Abrir(Pagina);
        Assert.Equal(10, b.Filas("gvw_Datos").Count);
        b.Evento("gvw_Datos", "Page$2");
        Assert.Equal(new[] { "11", "12" }, b.Filas("gvw_Datos").Select(f => f[1]));
        b.Enviar("btn_Editar", ("txt_IndiceCod", "7"));
        Assert.Equal("R7", Assert.Single(b.Filas("gvw_Datos"))[6]);
    }

    [Fact]
    public void SeleccionaCambiaYCancela()
    {
        var b = new Navegador();
        string codigo = Crear(b, "Antes");
        b.Enviar("btn_cancelar");
        b.Enviar("btn_Editar", ("txt_IndiceCod", codigo));
        b.Evento("gvw_Datos", "Select$0");
        Assert.Equal("Antes", b.Valor("txt_Titulo"));
        // The date posted as 2024-05-01 comes back as day/month/year, with or without a leading
        // zero on the day.
        Assert.Matches("^0?1/05/2024$", b.Valor("txt_Fecha"));
        Assert.Equal("2", b.Valor("ddl_TipoDoc"));
        b.Enviar("btn_Aceptar", ("txt_Titulo", "Despues"), ("ddl_Area", "3"));
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        // Fields left out of the post keep their loaded values, so the number is still N-1.
        Assert.Equal("Despues|3|N-1", Navegador.Sql("select titulo||'|'||idarea||'|'||numero from indices where iddocumento=" + codigo));
        b.Enviar("btn_cancelar");
        // Cancel returns to the search view: the code search box is back and the record fields are
        // gone.
        Assert.Contains("txt_IndiceCod", b.Html);
        Assert.DoesNotContain("txt_Titulo", b.Html);
    }

    [Fact]
    public void EliminaEnElFormularioYLosMarcados()
    {
        Navegador.Sql("delete from archivos; delete from indicestemas; delete from indices");
        var b = new Navegador();
        Crear(b, "Uno");
        b.Enviar("btn_cancelar");
        // Cancel after Crear shows the list, whose first and only row is Uno.
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Eliminar");
        Assert.Equal("Registro eliminado correctamente", b.Alerta());
        Crear(b, "Dos");
        Crear(b, "Tres");
        Crear(b, "Cuatro");
        b.Abrir(Pagina);
        // Rows 0 and 2 of Dos, Tres and Cuatro are ticked, so only Tres remains.
        b.Enviar("btn_Delete", b.Casilla("gvw_Datos", 0), b.Casilla("gvw_Datos", 2));
        Assert.Equal(new[] { "Tres" }, b.Filas("gvw_Datos").Select(f => f[6]));
        Assert.Equal("Tres", Navegador.Sql("select string_agg(titulo, ',') from indices"));
    }

    [Fact]
    public void ArchivosDelRegistro()
    {
        var b = new Navegador();
        Crear(b, "Con archivos");
        // A blank description or path is refused with its own alert before anything is saved, as
        // the empty grid then confirms.
        b.Enviar("btn_Aceptararchivo", ("txt_DesArchivo", ""), ("txt_rutaarchivo", "/tmp/a.pdf"));
        Assert.Equal("Ingrese una Descripcion", b.Alerta());
        b.Enviar("btn_Aceptararchivo", ("txt_DesArchivo", "Acta"), ("txt_rutaarchivo", ""));
        Assert.Equal("Ingrese Ruta", b.Alerta());
        Assert.Empty(b.Filas("gvw_adjuntos"));
        b.Enviar("btn_Aceptararchivo", ("txt_DesArchivo", "Acta"), ("txt_rutaarchivo", "/srv/docs/acta.pdf"));
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        var fila = Assert.Single(b.Filas("gvw_adjuntos"));
        Assert.Equal(new[] { "Acta", "/srv/docs/acta.pdf", "acta.pdf" }, fila[3..6]);
        b.Evento("gvw_adjuntos", "Select$0");
        Assert.Equal("Acta", b.Valor("txt_DesArchivo"));
        b.Enviar("btn_Aceptararchivo", ("txt_DesArchivo", "Acta firmada"), ("txt_rutaarchivo", "/srv/docs/firmada.pdf"));
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        // The edited row keeps its id in cell 1 while its description and file name change.
        Assert.Equal(new[] { fila[1], "Acta firmada", "firmada.pdf" }, new[] { b.Filas("gvw_adjuntos")[0][1], b.Filas("gvw_adjuntos")[0][3], b.Filas("gvw_adjuntos")[0][5] });
        b.Enviar("btn_Deletearchivo", b.Casilla("gvw_adjuntos", 0));
        Assert.Empty(b.Filas("gvw_adjuntos"));
    }

    [Fact]
    public void TemasDelRegistro()
    {
        var b = new Navegador();
        Crear(b, "Con temas");
        b.Enviar("btn_Aceptartema", ("ddl_tema", "2"));
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        Assert.Equal("Personal", Assert.Single(b.Filas("gvw_Temas"))[4]);
        b.Evento("gvw_Temas", "Select$0");
        Assert.Equal("2", b.Valor("ddl_tema"));
        b.Enviar("btn_Aceptartema", ("ddl_tema", "3"));
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        Assert.Equal("Presupuesto", Assert.Single(b.Filas("gvw_Temas"))[4]);
        b.Enviar("btn_Deletetema", b.Casilla("gvw_Temas", 0));
        Assert.Empty(b.Filas("gvw_Temas"));
    }

    [Fact]
    public void ElCalendarioLlenaLaFecha()
    {
        var b = new Navegador();
        b.Abrir(Pagina);
        b.Enviar("btn_Nuevo");
        // ImageButton2 is an image input that Campos skips, so it is pressed by posting click
        // coordinates as its name plus .x and .y.
        b.Postear(null, null, null, null, (b.Nombre("ImageButton2") + ".x", "1"), (b.Nombre("ImageButton2") + ".y", "1"));
        // Finds the calendar link shown as day 15 and its postback argument.
        var dia = System.Text.RegularExpressions.Regex.Match(b.Html, @"__doPostBack\('([^']*Calendar1)','(\d+)'\)""[^>]*>15<");
        b.Evento(dia.Groups[1].Value, dia.Groups[2].Value);
        // The calendar's argument counts days from 1 January 2000, so the expected text is built
        // from that argument.
        Assert.Equal(new DateTime(2000, 1, 1).AddDays(int.Parse(dia.Groups[2].Value)).ToString("dd/MM/yyyy"), b.Valor("txt_Fecha"));
        Assert.DoesNotContain("Calendar1", b.Html);
    }
}
