/*
 * Declares the APIUrlCliente class, which has no members.
 */
namespace BlazorComponents.Models
{
    public class APIUrlCliente
    {
    }
}
