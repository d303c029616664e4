/*
 * Pairs the Demands organization view being built with the source org-structure organization it is
 * built from.
 */
using OsOrganization = OrgStructure.Model.Organization;

namespace Demands.Services.OrgStructure;

public class DemandsOrganizationViewBuilderContext
{
    public DemandsOrganizationView OrgView { get; init; }

    public OsOrganization Organization { get; init; }

    public DemandsOrganizationViewBuilderContext(
        DemandsOrganizationView orgView,
        OsOrganization organization)
    {
        OrgView = orgView;
        Organization = organization;
    }
}
