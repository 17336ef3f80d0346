/*
 * Checks that a protected page sends an anonymous visitor to the login form until a nonblank user
 * name is entered, and that the pop-up's cancel button closes its window.
 */
using Xunit;

public class AccesoTests
{
    [Fact]
    public void UnaPaginaPideIngresarYUnNombreVacioNoIngresa()
    {
        // A null user skips the login that Navegador otherwise performs on construction.
        var b = new Navegador(null);
        b.Abrir("Maestros/Indices_Form.aspx");
        Assert.EndsWith("/Login.aspx?ReturnUrl=%2fMaestros%2fIndices_Form.aspx", b.Respuesta.RequestMessage.RequestUri.ToString());
        // A name made only of a space must not count as a login, so the next protected page lands
        // on Login.aspx again.
        b.Enviar("btn_Ingresar", ("txt_Usuario", " "));
        b.Abrir("Maestros/Indices_Form.aspx");
        Assert.EndsWith("/Login.aspx", b.Respuesta.RequestMessage.RequestUri.AbsolutePath);
        b.Enviar("btn_Ingresar", ("txt_Usuario", "ana"));
        Assert.EndsWith("/Maestros/Indices_Form.aspx", b.Respuesta.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("Catalogacion > Mantenimiento de Catálogos", System.Net.WebUtility.HtmlDecode(b.Html));
    }

    [Fact]
    public void PopUpCierraConCancelar()
    {
        var b = new Navegador(null);
        b.Abrir("Maestros/PopUp.aspx");
        Assert.Matches("name=\"btn_Cancelar\"[^>]*onclick=\"javascript:onClose\\(\\);\"", b.Html);
        Assert.Contains("function onClose() { window.close(); }", b.Html);
    }
}
