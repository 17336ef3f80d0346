/*
 * Drives the topic form of document 901 through a simulated browser and checks the alert, the grid
 * and the indicestemas rows after each postback. Abrir clears the document's topics and index row
 * and inserts a fresh index before opening the page, so every test starts with no topics. Agregar
 * opens a new entry, checks that the index box holds 901 and posts the chosen topic. Temas reads
 * the stored topic ids in insert order as one comma-separated string, and the tests expect an
 * empty string when none remain.
 */
using Xunit;

public class TemasTests
{
    static Navegador Abrir()
    {
        Navegador.Sql("delete from indicestemas where iddocumento=901; delete from indices where iddocumento=901; insert into indices (iddocumento, titulo) values (901, 'Con temas')");
        var b = new Navegador();
        b.Abrir("Maestros/TemasIndices_Form.aspx?idDoc=901");
        return b;
    }

    static void Agregar(Navegador b, string tema)
    {
        b.Enviar("btn_Nuevo");
        Assert.Equal("901", b.Valor("txt_Indice"));
        b.Enviar("btn_Aceptar", ("ddl_tema", tema));
    }

    static string Temas() => Navegador.Sql("select string_agg(idtema::text, ',' order by id) from indicestemas where iddocumento=901");

    [Fact]
    public void AgregaCambiaYElimina()
    {
        var b = Abrir();
        Agregar(b, "1");
        Assert.Equal("Registro grabado correctamente", b.Alerta());
        // Column 4 of a grid row shows the topic description; topic 1 is expected to read
        // Contratos.
        Assert.Equal("Contratos", Assert.Single(b.Filas("gvw_Datos"))[4]);
        b.Evento("gvw_Datos", "Select$0");
        Assert.Equal("1", b.Valor("ddl_tema"));
        b.Enviar("btn_Aceptar", ("ddl_tema", "3"));
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        Assert.Equal("3", Temas());
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Eliminar");
        Assert.Equal("Registro eliminado correctamente", b.Alerta());
        Assert.Equal("", Temas());
        Agregar(b, "1");
        Agregar(b, "2");
        Agregar(b, "3");
        // With topics 1, 2 and 3 added, ticking rows 0 and 2 and deleting them in one post leaves
        // only topic 2, shown as Personal.
        b.Enviar("btn_Delete", b.Casilla("gvw_Datos", 0), b.Casilla("gvw_Datos", 2));
        Assert.Equal(new[] { "Personal" }, b.Filas("gvw_Datos").Select(f => f[4]));
        Assert.Equal("2", Temas());
        b.Enviar("btn_Editar");
        Assert.EndsWith("/Maestros/Indices_Form.aspx", b.Respuesta.RequestMessage.RequestUri.AbsolutePath);
    }

    [Fact]
    public void ConElTemaEnSeleccioneNoGraba()
    {
        var b = Abrir();
        // An empty value is what the "-- Seleccione --" entry posts; nothing may be stored and the
        // grid must stay empty.
        Agregar(b, "");
        Assert.Equal("", Temas());
        Assert.Empty(b.Filas("gvw_Datos"));
    }
}
