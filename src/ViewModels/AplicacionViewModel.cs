/*
 * Declares the AplicacionViewModel class, which has no members.
 */
namespace Sistemas.Modelos.ViewModels
{
    public class AplicacionViewModel
    {
    }
}
