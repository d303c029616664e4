/*
 * Creates the default list of search sections for a profile.
 */
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;

namespace Demands.Services.Search;

public interface ISectionFactory
{
    List<Section> CreateDefault(Profile profile);
}
