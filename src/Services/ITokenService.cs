/*
 * Declares getter and setter pairs for a token string, an InfoUsuario, an AplicacionViewModel and
 * an APIUrlCliente; the interface fixes no storage, lifetime or call order.
 */
using BlazorComponents.Models;
using Shared.Modelos;

namespace BlazorComponents.Services
{
    public interface ITokenService
    {
        string GetToken();
        InfoUsuario GetUserInfo();
        Sistemas.Modelos.ViewModels.AplicacionViewModel GetAplicacionViewModel();
        void SetAplicacionViewModel(Sistemas.Modelos.ViewModels.AplicacionViewModel aplicacionViewModel);
        void SetToken(string token);
        void SetUserInfo(InfoUsuario userInfo);
        void SetAPIUrlCliente(APIUrlCliente apiUrlCliente);
        APIUrlCliente GetAPIUrlCliente();
    }
}
