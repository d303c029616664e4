using System.Diagnostics;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.WebEncoders;

namespace Demands.Templates
{
    /// <summary>
    /// Renders the Razor views compiled into this assembly (~/Views/...) to HTML outside of a web
    /// request. The view engine runs on a container of its own; the views reach the program's
    /// services through the service locator.
    /// </summary>
    public class RazorViewRenderer
    {
        private static readonly Lazy<IServiceProvider> ViewServices = new(CreateViewServices);

        /// <summary>
        /// A name starting with "~/" is a view path; any other name is looked up in ~/Views/Shared.
        /// The template, when given, is put into ViewData["template"] (see ViewDataDictionaryExtensions).
        /// </summary>
        public async Task<string> RenderAsync(string viewName, object model, object template = null)
        {
            using var scope = ViewServices.Value.CreateScope();
            var services = scope.ServiceProvider;
            var actionContext = new ActionContext(new DefaultHttpContext { RequestServices = services }, new RouteData(), new ActionDescriptor());

            var engine = services.GetRequiredService<IRazorViewEngine>();
            var result = viewName.StartsWith("~/")
                ? engine.GetView(null, viewName, isMainPage: true)
                : engine.FindView(actionContext, viewName, isMainPage: true);
            if (!result.Success)
            {
                throw new InvalidOperationException($"Шаблон '{viewName}' не найден ({string.Join(", ", result.SearchedLocations)})");
            }

            var viewData = new ViewDataDictionary(services.GetRequiredService<IModelMetadataProvider>(), new ModelStateDictionary())
            {
                Model = model,
                ["template"] = template
            };
            await using var writer = new StringWriter();
            var viewContext = new ViewContext(actionContext, result.View, viewData,
                new TempDataDictionary(actionContext.HttpContext, new NoTempData()), writer, new HtmlHelperOptions());
            await result.View.RenderAsync(viewContext);
            return writer.ToString();
        }

        private static IServiceProvider CreateViewServices()
        {
            var services = new ServiceCollection();
            var diagnostics = new DiagnosticListener(typeof(RazorViewRenderer).FullName!);
            services.AddSingleton(diagnostics);
            services.AddSingleton<DiagnosticSource>(diagnostics);
            services.AddLogging();
            // Cyrillic text stays as it is in the HTML rather than as character references.
            services.Configure<WebEncoderOptions>(x => x.TextEncoderSettings = new TextEncoderSettings(UnicodeRanges.All));
            services.AddMvcCore()
                .AddRazorViewEngine()
                .ConfigureApplicationPartManager(x => x.ApplicationParts.Add(new CompiledRazorAssemblyPart(typeof(RazorViewRenderer).Assembly)));
            return services.BuildServiceProvider();
        }

        /// <summary>
        /// Print templates keep nothing between renderings.
        /// </summary>
        private sealed class NoTempData : ITempDataProvider
        {
            public IDictionary<string, object> LoadTempData(HttpContext context) => new Dictionary<string, object>();

            public void SaveTempData(HttpContext context, IDictionary<string, object> values)
            {
            }
        }
    }
}
