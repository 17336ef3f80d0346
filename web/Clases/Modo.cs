/// <summary>
/// Names the modes a form can be in, with Ninguno as the default value 0.
/// </summary>
public enum Modo
{
    Ninguno,
    Nuevo,
    Editar,
    Listar,
    Vista
}
