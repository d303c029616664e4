using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View
{
    /// <summary>
    /// Tells the document page whether to offer the scratch viewer: published scratch lists are
    /// seen by everyone, an unpublished one only by its author, who gets the viewer opened.
    /// </summary>
    public class ScratchViewService(IUserService userService)
    {
        public bool ShowScratchViewer(Document document)
        {
            var employeeId = userService.User.Profile.Employee.Id;
            return document.Scratches.Any(x => x.IsPublished || x.Author?.Id == employeeId);
        }

        public bool OpenScratchViewer(Document document)
        {
            var employeeId = userService.User.Profile.Employee.Id;
            return document.Scratches.Any(x => !x.IsPublished && x.Author?.Id == employeeId);
        }
    }
}
