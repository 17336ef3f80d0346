/*
 * Supplies the physical folder for stored files and the fixed messages that the forms show and the
 * tests compare against.
 */
using System.Configuration;
using System.Web.Hosting;

public class Constantes
{
    public static string Ruta()
    {
        // MapPath turns the configured virtual folder into a physical one; any trailing '/' is
        // trimmed before one is appended, so callers can add a file name directly.
        return HostingEnvironment.MapPath(ConfigurationManager.AppSettings["RutaArchivos"]).TrimEnd('/') + "/";
    }

    public static string TraerMensajeInsercion() { return "Registro grabado correctamente"; }
    public static string TraerMensajeActualizacion() { return "Registro actualizado correctamente"; }
    public static string TraerMensajeEliminacion() { return "Registro eliminado correctamente"; }
    public static string TraerMensajeError() { return "Ocurrió un error, consulte a su administrador"; }
}
