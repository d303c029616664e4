/*
 * Carries the page setup, display name and orientation used when rendering a PDF.
 */
namespace Demands.Services.Templates;

public class PdfRenderOptions
{
    public PageSetup Setup { get; set; }

    public string DisplayName { get; set; }

    public bool IsLandscape { get; set; }

    public PdfRenderOptions()
    {
    }
    
    /// <summary>
    /// The defaults give an A4 portrait page with no display name.
    /// </summary>
    public PdfRenderOptions(string displayName = null, bool isLandscape = false, 
        PageSetup setup = PageSetup.A4)
    {
        DisplayName = displayName;
        IsLandscape = isLandscape;
        Setup = setup;
    }
}
