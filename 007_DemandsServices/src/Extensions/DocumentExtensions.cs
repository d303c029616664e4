/*
 * Extension methods on Document, chiefly for working out which of a caller's profiles may act on a
 * document. A removed document raises DocumentNotFoundException, and when no profile qualifies the
 * throwing overloads raise LackPermissionException. Every overload feeds its candidate profiles
 * into the private GetProfile(IEnumerable<Profile>), which hands the decision to
 * DocumentMiscService along with the relation and substitution services. The overloads differ in
 * where the candidates come from (an employee, a user's aggregated profile, or that user's other
 * aggregated profiles) and in whether an extra predicate must accept the result. Smaller helpers
 * return edited copies, test whether a document is internal, append diff snapshots, build a
 * DocumentInfo and choose watermark text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using Demands.Services.Templates;

namespace Demands.Services.Extensions
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// Looked up through the Service&lt;T&gt; locator on every read; nothing is cached in this
        /// class.
        /// </summary>
        private static DocumentMiscService DocumentMiscService
        {
            get { return Service<DocumentMiscService>.GetInstance(); }
        }

        private static IOrgRelationService RelationService
        {
            get { return Service<IOrgRelationService>.GetInstance(); }
        }

        private static ISubstitutionService SubstitutionService
        {
            get { return Service<ISubstitutionService>.GetInstance(); }
        }

        /// <summary>
        /// Uses only the first EditDocumentCommand draft the profile has. With no draft, the same
        /// document instance comes back unchanged.
        /// </summary>
        public static async Task<Document> GetEditedCopyOrSelf(this Document self, Profile profile)
        {
            var command = self.GetCommandDrafts<EditDocumentCommand>(profile).FirstOrDefault();
            if (command == null)
            {
                return self;
            }

            return await command.GetEditedDocumentCopy();
        }

        /// <summary>
        /// Internal means every receiver approval slot is owned in the author's own org unit.
        /// Except strips the author's unit, and any unit left over makes the document external.
        /// With no receiver slots at all, nothing is left, so the result is true.
        /// </summary>
        public static bool IsInternal(this Document self)
        {
            if (self.Type.ApprovementScope == ApprovementScope.Outside)
            {
                return false;
            }

            var receiverOrgUnits = self.GetReceiverApprovementSlots().Select(x => x.Owner.OrgUnit);

            return !receiverOrgUnits.Except(self.AuthorProfile.Appointment.OrgUnit).Any();
        }

        /// <summary>
        /// When the generator yields null, DiffSnapshots is left unchanged and false is returned.
        /// </summary>
        public static bool AddDiffSnapshot(this Document self, HashSet<Guid> holders, DiffSnapshotGenerator diffSnapshotGenerator, Profile profile)
        {
            var snapshot = diffSnapshotGenerator.GetDiffSnapshot(self, holders, profile);
            if (snapshot == null)
                return false;

            self.DiffSnapshots.Add(snapshot);
            return true;
        }

        /// <summary>
        /// Title is not filled here, unlike the DocumentListItem projection.
        /// </summary>
        public static DocumentInfo ToInfo(this Document self)
        {
            return new DocumentInfo()
            {
                Id = self.Id,
                Type = self.Type,
                Number = self.Number
            };
        }

        /// <summary>
        /// The removed check runs first, so a removed document reports not found rather than a
        /// permission failure. Candidates come from Profiles.For(employee).
        /// </summary>
        public static Profile GetProfileAndEnsureAccess(this Document demand, Employee employee)
        {
            if (demand.State == DocumentState.Removed)
            {
                throw new DocumentNotFoundException();
            }

            var result = demand.GetProfileInternal(employee);
            return result.Profile == null ? throw new LackPermissionException(result.Errors.FormatErrors()) : result.Profile;
        }

        /// <summary>
        /// Has no removed check and never throws; returns null when no profile qualifies.
        /// </summary>
        public static Profile GetProfile(this Document demand, Employee employee)
        {
            return demand.GetProfileInternal(employee).Profile;
        }

        /// <summary>
        /// Tries the user's current aggregated profile first. Then it tries each other aggregated
        /// profile of the main profile's real employee, skipping the current one by Id, and returns
        /// the first match. If every attempt fails, the exception carries the errors from the last
        /// attempt: the last other profile, or the current one when there are no others.
        /// </summary>
        public static Profile GetProfileAndEnsureAccess(this Document demand, User user)
        {
            if (demand.State == DocumentState.Removed)
            {
                throw new DocumentNotFoundException();
            }

            var aggregatedProfile = user.AggregatedProfile;
            var result = demand.GetProfile(aggregatedProfile.Profiles);
            if (result.Profile is null)
            {
                var anotherAggregatedProfiles = Profiles.Profiles.AggregatedFor(aggregatedProfile.MainProfile.RealEmployee)
                    .Where(x => x.Id != aggregatedProfile.Id)
                    .ToList();

                foreach (var agProfile in anotherAggregatedProfiles)
                {
                    result = demand.GetProfile(agProfile.Profiles);
                    if (result.Profile is not null)
                    {
                        return result.Profile;
                    }
                }

                throw new LackPermissionException(result.Errors.FormatErrors());
            }

            return result.Profile;
        }

        public static Profile GetProfileAndEnsureAccess(this Document demand, User user, Func<Profile, bool> check)
        {
            return demand.GetProfileAndEnsureAccess(user.AggregatedProfile, check);
        }

        public static Profile GetProfileAndEnsureAccess(this Document demand, AggregatedProfile aggregatedProfile, Func<Profile, bool> check)
        {
            return demand.GetProfileAndEnsureAccessInternal(aggregatedProfile, check).Profile;
        }

        public static Profile GetProfile(this Document demand, User user, Func<Profile, bool> check)
        {
            return demand.GetProfile(user.AggregatedProfile, check);
        }

        /// <summary>
        /// Still throws for a removed document. Otherwise returns null both when nothing resolves
        /// and when check rejects; check is only called with a non-null profile.
        /// </summary>
        public static Profile GetProfile(this Document demand, AggregatedProfile aggregatedProfile, Func<Profile, bool> check)
        {
            if (demand.State == DocumentState.Removed)
            {
                throw new DocumentNotFoundException();
            }

            var result = demand.GetProfile(aggregatedProfile.Profiles);
            if (result.Profile is not null && check(result.Profile))
            {
                return result.Profile;
            }

            return null;
        }

        /// <summary>
        /// Like the User overload, but it has no fallback to the employee's other aggregated
        /// profiles.
        /// </summary>
        public static Profile GetProfileAndEnsureAccess(this Document demand, AggregatedProfile aggregatedProfile)
        {
            if (demand.State == DocumentState.Removed)
            {
                throw new DocumentNotFoundException();
            }

            var result = demand.GetProfile(aggregatedProfile.Profiles);
            return result.Profile is null ? throw new LackPermissionException(result.Errors.FormatErrors()) : result.Profile;
        }

        /// <summary>
        /// Has no removed check and never throws.
        /// </summary>
        public static Profile GetProfile(this Document demand, AggregatedProfile aggregatedProfile)
        {
            return demand.GetProfile(aggregatedProfile.Profiles).Profile;
        }

        /// <summary>
        /// Configured global text wins for every document and goes in the second line;
        /// whitespace-only text counts as absent. Without it, unclassified documents get no
        /// watermark (null), and classified ones get text built from the user's real employee.
        /// </summary>
        public static WatermarkText GetWatermarkText(this Document document, User user, WatermarkConfiguration config)
        {
            if (!config.TextForAllDocuments.IsNullOrWhiteSpace())
            {
                return new WatermarkText()
                {
                    SecondLine = config.TextForAllDocuments
                };
            }

            return document.SecurityClassification == SecurityClassification.None
                ? null
                : user.RealEmployee.ToWatermarkText();
        }

        /// <summary>
        /// Throws instead of returning a null profile, so callers only ever see a profile that
        /// passed check.
        /// </summary>
        private static (Profile Profile, IReadOnlyCollection<string> Errors) GetProfileAndEnsureAccessInternal(
            this Document demand,
            AggregatedProfile aggregatedProfile,
            Func<Profile, bool> check)
        {
            if (demand.State == DocumentState.Removed)
            {
                throw new DocumentNotFoundException();
            }

            var result = demand.GetProfileInternal(aggregatedProfile, check);
            return result.Profile == null ? throw new LackPermissionException(result.Errors.FormatErrors()) : result;
        }

        /// <summary>
        /// When check rejects a profile, the profile is dropped but the resolver's errors are kept.
        /// The exception message can therefore still explain the failure, or fall back to the
        /// default text when the list is empty.
        /// </summary>
        private static (Profile Profile, IReadOnlyCollection<string> Errors) GetProfileInternal(this Document demand, AggregatedProfile aggregatedProfile, Func<Profile, bool> check)
        {
            if (demand.State == DocumentState.Removed)
            {
                throw new DocumentNotFoundException();
            }

            var result = demand.GetProfile(aggregatedProfile.Profiles);
            if (result.Profile is not null && check(result.Profile))
            {
                return result;
            }

            return (Profile: null, result.Errors);
        }

        /// <summary>
        /// Has no removed check; callers that need one make it themselves.
        /// </summary>
        private static (Profile Profile, IReadOnlyCollection<string> Errors) GetProfileInternal(this Document demand, Employee employee)
        {
            var profiles = Profiles.Profiles.For(employee);

            var result = demand.GetProfile(profiles);

            return result;
        }

        /// <summary>
        /// The single point that every profile overload reaches. Returns the chosen profile (null
        /// if none) plus the error strings that explain a refusal.
        /// </summary>
        private static (Profile Profile, IReadOnlyCollection<string> Errors) GetProfile(this Document demand, IEnumerable<Profile> userProfiles)
        {
            return DocumentMiscService.GetProfile(demand, userProfiles, RelationService, SubstitutionService);
        }

        /// <summary>
        /// An empty collection yields a fixed default message; otherwise the errors are joined one
        /// per line with Environment.NewLine.
        /// </summary>
        private static string FormatErrors(this IReadOnlyCollection<string> errors)
        {
            return !errors.Any()
                ? "Нет доступа"
                : string.Join(Environment.NewLine, errors);
        }
    }
}
