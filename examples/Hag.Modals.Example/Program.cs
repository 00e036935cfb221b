using Hag.Modals.Example;
using Ishtar.Modals;
using Ishtar.Modals.Abstractions.Interfaces;

var builder = WebApplication.CreateBuilder(args);
// Outside Development the framework's static web assets (blazor.web.js) are only served when asked for.
builder.WebHost.UseStaticWebAssets();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddScoped<IModalService, ModalService>();

var app = builder.Build();
app.UseAntiforgery();
app.MapStaticAssets();
app.MapRazorComponents<App>().AddInteractiveServerRenderMode();
app.Run();
