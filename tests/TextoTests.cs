/*
 * Saves an index with accented and "N°" text plus an attached file, then re-selects and re-saves
 * each record through the index and file forms and checks that the database still holds exactly
 * what was typed. Two text columns are set to NULL directly before the index is re-saved. The test
 * ends by deleting the attachment row and downloading, expecting the file's contents back.
 */
using Xunit;

// The forms read the selected row back from the grids: accents, "N°" and empty fields must come back as typed, and NULL ones (as a bulk load leaves them) as empty.
public class TextoTests
{
    [Fact]
    public void LoSeleccionadoSeGrabaSinCambios()
    {
        // The file name carries an accent, spaces and "N°" so the stored path and name can be
        // compared exactly.
        string ruta = Directory.CreateTempSubdirectory().FullName + "/Resolución N° 00000315.txt";
        File.WriteAllText(ruta, "contenido de la resolución");
        var b = new Navegador();
        b.Abrir("Maestros/Indices_Form.aspx");
        b.Enviar("btn_Nuevo");
        b.Enviar("btn_Aceptar", ("ddl_TipoDoc", "1"), ("ddl_Area", "1"), ("txt_Titulo", "Gestión de años anteriores"),
            ("txt_Fecha", "2024-05-01"), ("txt_Emisor", "Dirección"), ("txt_Numero", "N° 315"));
        // The code assigned on insert identifies the index in every later query and URL.
        string codigo = b.Valor("txt_Codigo");
        b.Enviar("btn_Aceptararchivo", ("txt_DesArchivo", "Resolución N° 315"), ("txt_rutaarchivo", ruta));
        b.Evento("gvw_adjuntos", "Select$0");
        b.Enviar("btn_Aceptararchivo");
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        // After this, the re-save must write these columns back as empty text; the concatenation
        // below would be NULL as a whole if either stayed NULL.
        Navegador.Sql("update indices set palabrasclave = null, destinatario = null where iddocumento = " + codigo);
        b.Enviar("btn_cancelar");
        b.Enviar("btn_Editar", ("txt_IndiceCod", codigo));
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Aceptar");
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        b.Abrir("Maestros/Archivos_Form.aspx?idDoc=" + codigo);
        b.Evento("gvw_Datos", "Select$0");
        b.Enviar("btn_Aceptar");
        Assert.Equal("Registro actualizado correctamente", b.Alerta());
        // Joining the five columns with '|' checks them in one string; the empty keywords and
        // recipient give the "|||".
        Assert.Equal("Gestión de años anteriores|||Dirección|N° 315", Navegador.Sql("select titulo||'|'||palabrasclave||'|'||destinatario||'|'||emisor||'|'||numero from indices where iddocumento=" + codigo));
        Assert.Equal("Resolución N° 315|" + ruta + "|Resolución N° 00000315.txt", Navegador.Sql("select descripcion||'|'||ruta||'|'||nombrearchivo from archivos where iddocumento=" + codigo));
        b.Abrir("Maestros/Archivos_Form.aspx?idDoc=" + codigo + "&from=1");
        b.Evento("gvw_Datos", "Delete$0");
        b.Abrir("Maestros/Descargar_Form.aspx");
        Assert.Equal("contenido de la resolución", b.Html);
    }
}
