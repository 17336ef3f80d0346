/*
 * Tests the spreadsheet load page, which takes an uploaded data/carga.xls and a folder and imports
 * index and file rows. The checks cover the rows created, that imp_ tables and the files under
 * App_Data/Archivos end as they began, that repeated presses leak no database connections, and
 * that a missing folder imports nothing.
 */
using Xunit;

public class CargasTests
{
    static Navegador Cargar(string carpeta)
    {
        var b = new Navegador();
        b.Abrir("Maestros/Cargas_Form.aspx");
        // Aceptar stays disabled until a workbook has been sent with Button2.
        Assert.Contains("disabled", System.Text.RegularExpressions.Regex.Match(b.Html, "<input[^>]*btn_Aceptar\"[^>]*>").Value);
        b.Postear("Button2", "File2", "carga.xls", File.ReadAllBytes("data/carga.xls"));
        b.Enviar("btn_Aceptar", ("txtFolder", carpeta));
        return b;
    }

    /// <summary>
    /// The site's App_Data/Archivos folder, reached four levels up from the test assembly.
    /// </summary>
    static string Carpeta() => Path.Combine(Path.GetDirectoryName(typeof(CargasTests).Assembly.Location)!, "../../../../web/App_Data/Archivos");

    [Fact]
    public void CargaLosRegistrosYSusArchivos()
    {
        string carpeta = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(carpeta, "Acta N° 00000101.txt"), "uno");
        File.WriteAllText(Path.Combine(carpeta, "Acta N° 00000102.txt"), "dos");
        File.WriteAllText(Path.Combine(carpeta, "Acta 103.txt"), "sin numero");
        File.WriteAllText(Path.Combine(carpeta, "Acta N° 104.txt"), "numero corto");
        int libros = Directory.GetFiles(Carpeta()).Length;
        string tablas = "select count(*) from pg_tables where tablename like 'imp_%'", antes = Navegador.Sql(tablas);
        string maximo = Navegador.Sql("select coalesce(max(iddocumento), 0) from indices");
        var b = Cargar(carpeta);
        Assert.Equal("Datos importados exitosamente", b.Alerta());
        Assert.Contains("window.location", b.Html);
        Assert.Equal(antes, Navegador.Sql(tablas));
        Assert.Equal(libros, Directory.GetFiles(Carpeta()).Length);
        var filas = Navegador.Sql($"select i.titulo||'|'||i.idtipo||'|'||a.nombrearchivo||'|'||a.ruta from indices i join archivos a on a.iddocumento = i.iddocumento where i.iddocumento > {maximo} order by i.iddocumento").Split('\n');
        Assert.Equal(new[] { $"Carga uno|1|Acta N° 00000101.txt|{carpeta}/Acta N° 00000101.txt", $"Carga dos|2|Acta N° 00000102.txt|{carpeta}/Acta N° 00000102.txt" }, filas);
        // Descriptions come from the text after N°, as the four names show: no N° gives an empty
        // one, an eight-digit number gives just the digits, and the short 104 keeps the rest of
        // the name, 104.txt.
        Assert.Equal("Acta 103.txt|\nActa N° 00000101.txt|00000101\nActa N° 00000102.txt|00000102\nActa N° 104.txt|104.txt",
            Navegador.Sql($"select nombrearchivo||'|'||descripcion from archivos where ruta like '{carpeta}/%' order by descripcion"));
        // A second press of Aceptar finds the load's tables dropped; each failed command gives its connection back.
        string conexiones = "select count(*) from pg_stat_activity where backend_type = 'client backend'";
        b.Enviar("btn_Aceptar", ("txtFolder", carpeta));
        // The count is taken after one failing press, so the baseline already holds any connection
        // the site keeps open; three more failures must not raise it.
        string abiertas = Navegador.Sql(conexiones);
        for (int i = 0; i < 3; i++)
            b.Enviar("btn_Aceptar", ("txtFolder", carpeta));
        Assert.Contains("_adjuntos", b.Html);
        Assert.Equal(abiertas, Navegador.Sql(conexiones));
    }

    [Fact]
    public void UnaCarpetaQueNoExisteNoCargaNada()
    {
        string antes = Navegador.Sql("select count(*) from indices");
        var b = Cargar("/no/existe");
        // Label8 must name the missing folder in its message.
        Assert.Contains("/no/existe", System.Text.RegularExpressions.Regex.Match(b.Html, "<span[^>]*Label8\">(.*?)</span>").Groups[1].Value);
        Assert.Equal(antes, Navegador.Sql("select count(*) from indices"));
    }
}
