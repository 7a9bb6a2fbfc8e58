/*
 * Declares the InfoUsuario class, which has no members.
 */
namespace Shared.Modelos
{
    public class InfoUsuario
    {
    }
}
