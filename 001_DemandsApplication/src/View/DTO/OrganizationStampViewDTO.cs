/*
 * Carries an organization's stamp image as Base64 text along with its short name.
 */
namespace Demands.Application.View.DTO
{
    public class OrganizationStampViewDTO : ViewDTO
    {
        public string Base64Value { get; set; }

        public string OrganizationShortName { get; set; }
    }
}
