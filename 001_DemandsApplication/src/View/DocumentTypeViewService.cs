/*
 * Builds the list of document types the current user may create, each with the profile IDs that
 * may create it. The license is checked first, and either failing check throws before any type is
 * examined. Types come from the provider, and each is tested against every enabled profile of the
 * user by building a draft and asking the type's create action whether it can run.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Licensing;
using Demands.Services.Types;

namespace Demands.Application.View;

public class DocumentTypeViewService : BaseService
{
    private IDocumentTypeProvider _documentTypeProvider;
    private IComparer<DocumentType> _documentTypeComparer;
    private ILicenseStatus _licenseStatus;

    public DocumentTypeViewService(
        IDocumentTypeProvider documentTypeProvider,
        IComparer<DocumentType> documentTypeComparer,
        ILicenseStatus licenseStatus)
    {
        _documentTypeProvider = documentTypeProvider;
        _documentTypeComparer = documentTypeComparer;
        _licenseStatus = licenseStatus;
    }

    public virtual List<CreateBlankViewDTO> GetForCreate()
    {
        // An expired license is checked before the per-employee limit, which is judged on the main
        // profile's employee only.
        if (_licenseStatus.IsExpired())
        {
            throw new LicenseExpiredException("Лицензия истекла");
        }

        if (!_licenseStatus.IsValid(User.AggregatedProfile.MainProfile.Employee))
        {
            throw new LicenseExpiredException("Этот профиль находится за пределами лимита организационной структуры.");
        }
        
        var result = new List<CreateBlankViewDTO>();
        // The injected comparer decides the order, and the name only breaks ties between types it
        // ranks equal.
        var documents = _documentTypeProvider.GetAllTypes()
            .OrderBy(x => x, _documentTypeComparer)
            .ThenBy(x => x.Name);
        foreach (var documentType in documents)
        {
            var profiles = GetProfilesWhereCanCreate(documentType);
            // A type that no enabled profile can create is left out, so the result may be empty
            // but never lists an uncreatable type.
            if (!profiles.Any())
            {
                continue;
            }
            
            // OrderByDescending on a bool puts profiles whose appointment is main first, and the
            // stable sort keeps the rest in enabled-profile order.
            var dto = new CreateBlankViewDTO
            {
                FormId = documentType.Id,
                Name = documentType.Name,
                Category = documentType.Category,
                Description = documentType.Description,
                ProfilesIds = profiles
                    .OrderByDescending(x => x.Appointment.IsMain)
                    .Select(x => x.Id)
                    .ToList()
            };
            result.Add(dto);
        }
        return result;
    }

    /// <summary>
    /// A fresh draft is made for each profile because CanExecute judges the draft together with
    /// that profile; disabled profiles are never tried.
    /// </summary>
    private List<Profile> GetProfilesWhereCanCreate(DocumentType documentType)
    {
        var profiles = new List<Profile>();
        foreach (var profile in User.AggregatedProfile.Profiles.Where(x => x.IsEnabled))
        {
            var draft = documentType.CreateDraft(profile);
            if (documentType.CreateAction.CanExecute(draft, profile))
            {
                profiles.Add(profile);
            }
        }
        return profiles;
    }
}
