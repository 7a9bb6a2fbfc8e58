using Bunit;
using MudBlazor.Services;
using System.Threading.Tasks;
using Xunit;

namespace BlazorComponents.Tests
{
    /// <summary>
    /// A bUnit context with MudBlazor's services, disposed asynchronously as they require.
    /// </summary>
    public abstract class MudTestBase : IAsyncLifetime
    {
        protected readonly BunitContext Ctx = new();

        protected MudTestBase()
        {
            Ctx.Services.AddMudServices();
            Ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        }

        public Task InitializeAsync() => Task.CompletedTask;

        public Task DisposeAsync() => Ctx.DisposeAsync().AsTask();
    }
}
