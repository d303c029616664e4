using Demands.Core.Model.DocumentTypes;

namespace Demands.Application.View;

/// <summary>
/// The order of the document types offered for creation (<see cref="DocumentTypeViewService"/>):
/// by category, so that the types of one category stand together; types without a category last.
/// </summary>
public class DocumentTypeCategoryComparer : IComparer<DocumentType>
{
    public int Compare(DocumentType x, DocumentType y)
    {
        var xHasCategory = !string.IsNullOrEmpty(x?.Category);
        var yHasCategory = !string.IsNullOrEmpty(y?.Category);
        if (xHasCategory != yHasCategory)
            return xHasCategory ? -1 : 1;

        return StringComparer.CurrentCultureIgnoreCase.Compare(x?.Category, y?.Category);
    }
}
