/*
 * Each instance logs in on construction and keeps the last response and its HTML. Every query
 * helper parses that HTML with regular expressions, and every post rebuilds the form from it, so
 * calls act on whatever page came last. Sql runs statements through psql against the sia database
 * for setup and checks.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Drives the running site as a browser does: keeps the session cookie and posts each form back with its fields.
public class Navegador
{
    /// <summary>
    /// Base address from SITE_URL, else the local default; relative paths resolve against it.
    /// </summary>
    static readonly string Sitio = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8101/";
    readonly HttpClient cliente = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Sitio) };
    public HttpResponseMessage Respuesta;
    public string Html = "";

    public Navegador(string usuario = "prueba")
    {
        // A null user opens no page, so Html stays empty until the first Abrir.
        if (usuario == null) return;
        Abrir("Login.aspx");
        Enviar("btn_Ingresar", ("txt_Usuario", usuario));
    }

    public string Abrir(string ruta) => Leer(cliente.GetAsync(ruta).Result);

    string Leer(HttpResponseMessage respuesta)
    {
        Respuesta = respuesta;
        return Html = respuesta.Content.ReadAsStringAsync().Result;
    }

    static string Atributo(string tag, string nombre)
    {
        Match m = Regex.Match(tag, " " + nombre + "=\"([^\"]*)\"");
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>
    /// Maps a short id to the full field name by finding a form name or a __doPostBack target equal
    /// to it or ending with $ and the id; ids already holding $ pass through, and no match makes
    /// First throw.
    /// </summary>
    public string Nombre(string id) => id.Contains('$') ? id
        : Regex.Matches(Html, "(?:name=\"|__doPostBack\\(&#39;)([^\"&]*)").Select(m => m.Groups[1].Value).First(n => n == id || n.EndsWith("$" + id));

    public string Valor(string id) => Campos()[Nombre(id)];

    public Dictionary<string, string> Campos()
    {
        var campos = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
        {
            string tag = m.Value, tipo = Atributo(tag, "type"), nombre = Atributo(tag, "name");
            // Skips what a browser would not send: unnamed or disabled inputs, buttons, image and
            // file inputs, and unchecked boxes; a checked box without a value sends on.
            if (nombre == null || tag.Contains("disabled=") || tipo is "submit" or "image" or "file" || (tipo == "checkbox" && !tag.Contains("checked")))
                continue;
            campos[nombre] = Atributo(tag, "value") ?? (tipo == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var opciones = Regex.Matches(m.Groups[2].Value, "<option[^>]*>").Select(o => o.Value).ToList();
            if (opciones.Count > 0)
                campos[m.Groups[1].Value] = Atributo(opciones.FirstOrDefault(o => o.Contains("selected")) ?? opciones[0], "value");
        }
        return campos;
    }

    public string Enviar(string boton, params (string, string)[] valores) => Postear(boton, null, null, null, valores);

    public string Evento(string control, string argumento, params (string, string)[] valores) =>
        Postear(null, null, null, null, valores.Append(("__EVENTTARGET", Nombre(control))).Append(("__EVENTARGUMENT", argumento)).ToArray());

    public string Postear(string boton, string archivo, string nombre, byte[] datos, params (string, string)[] valores)
    {
        var campos = Campos();
        foreach (var (campo, valor) in valores)
            campos[Nombre(campo)] = valor;
        // Only the pressed button's name is sent, with a dummy value, so the page raises that
        // button's click.
        if (boton != null)
            campos[Nombre(boton)] = "x";
        var contenido = new MultipartFormDataContent();
        foreach (var campo in campos)
            contenido.Add(new StringContent(campo.Value), campo.Key);
        if (archivo != null)
            contenido.Add(new ByteArrayContent(datos), Nombre(archivo), nombre);
        // Posts to the form's action, resolved against the current page's URL.
        string accion = Atributo(Regex.Match(Html, "<form[^>]*>").Value, "action");
        return Leer(cliente.PostAsync(new Uri(Respuesta.RequestMessage.RequestUri, accion), contenido).Result);
    }

    // The data rows of a grid (those with a select link), each as its cells' text.
    public List<string[]> Filas(string grid)
    {
        string tabla = Regex.Match(Html, "<table[^>]*id=\"[^\"]*" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
        // A row counts as data only if it holds a Select$ link, which drops header and pager rows;
        // cell tags are stripped and entities decoded.
        return Regex.Matches(tabla, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).Where(f => f.Contains("Select$"))
            .Select(f => Regex.Matches(f, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline)
                .Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", "")).Trim()).ToArray()).ToList();
    }

    public (string, string) Casilla(string grid, int fila) =>
        (Regex.Matches(Html, "name=\"([^\"]*" + grid + "[^\"]*chk_Sel)\"").Select(m => m.Groups[1].Value).ElementAt(fila), "on");

    /// <summary>
    /// Text of the first alert('...') on the page with its escapes undone, or empty when there is
    /// none.
    /// </summary>
    public string Alerta() => Regex.Unescape(Regex.Match(Html, @"alert\('(.*?)'\)").Groups[1].Value);

    public static string Sql(string sql)
    {
        // The SQL sits inside double quotes on the psql command line, so it must hold none itself;
        // -At prints bare rows joined by newlines, and PGPORT is passed through.
        var psql = Process.Start(new ProcessStartInfo("psql", "-h 127.0.0.1 -U postgres -d sia -At -c \"" + sql + "\"")
        { RedirectStandardOutput = true, Environment = { ["PGPORT"] = Environment.GetEnvironmentVariable("PGPORT") } });
        string salida = psql.StandardOutput.ReadToEnd().Trim();
        psql.WaitForExit();
        return salida;
    }
}
