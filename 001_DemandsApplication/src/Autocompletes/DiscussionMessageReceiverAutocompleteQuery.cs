using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.Triggers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.Autocompletes
{
    public class DiscussionMessageReceiverAutocompleteQuery : EntityAutocompleteQuery<DiscussionMessageReceiver>
    {
        private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

        protected override int Count => 3;

        protected virtual List<DiscussionMessageReceiver> DefaultReceivers { get; } = new()
        {
            DiscussionMessageReceiver.All()
        };

        private IOrgStructureSearchService OrgStructureSearch => Service<IOrgStructureSearchService>.GetInstance();

        public Guid DocumentId { get; set; }

        public Guid? QuoteId { get; set; }

        protected override async Task<List<AutocompleteItem<DiscussionMessageReceiver>>> GetSourceItemsAsync(CancellationToken ct)
        {
            var employees = await OrgStructureSearch.SearchEmployees(Term);
            var employeeReceivers = employees.Select(x => new DiscussionMessageReceiver(x)).ToList();
            var orgUnits = await OrgStructureSearch.SearchOrgUnits(Term);
            var orgUnitReceivers = orgUnits.Select(x => new DiscussionMessageReceiver(x)).ToList();
            var defaultReceivers = GetDefaultDiscussionMessageReceivers();
            defaultReceivers.AddRange(employeeReceivers);
            defaultReceivers.AddRange(orgUnitReceivers);

            var items = defaultReceivers
                .Select(x => x.ToAutocompleteItem())
                .ToList();

            return items;
        }

        protected override Task InitializeAsync()
        {
            if (!ProfileId.Equals(Guid.Empty))
                User.SetOperationProfile(ProfileId);

            return Task.CompletedTask;
        }

        protected override async Task SetUnavailableAsync(ICollection<AutocompleteItem<DiscussionMessageReceiver>> items)
        {
            var details = await DocumentApi.GetDetails(DocumentId);
            var document = details.Document;

            items.Where(x => !x.Value.Type.In(DefaultReceivers.Select(r => r.Type).ToArray()))
                .Where(x => x.Value.GetReceiverId() is { } receiverId && IdsToRemove.Contains(receiverId))
                .ForEach(x => x.SetUnavailable("Уже выбран"));
            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee && x.Value.Employee.IsFired)
                .ForEach(x => x.SetUnavailable("Работник уволился"));
            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee && x.Value.Employee == User.Employee)
                .ForEach(x => x.SetUnavailable("Нельзя отправить сообщение самому себе"));

            if (QuoteId.HasValue)
            {
                var quote = details.Discussion.Single(x => x.Id == QuoteId);

                if (quote.Receivers.All(x => x.Type != DiscussionMessageReceiverType.All))
                {
                    items.Where(x => x.Value.Type == DiscussionMessageReceiverType.OrgUnit)
                        .Where(x => quote.Receivers.All(r => r.OrgUnit != x.Value.OrgUnit))
                        .ForEach(x => x.SetUnavailable("Получатель должен присутствовать в цитируемом сообщении"));
                    items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee)
                        .Where(x => quote.Receivers.All(r => r.Employee != x.Value.Employee))
                        .Where(x => x.Value.Employee != quote.SenderProfile.Employee)
                        .ForEach(x => x.SetUnavailable("Получатель должен присутствовать в цитируемом сообщении"));
                    items.Where(x => x.Value.Type == DiscussionMessageReceiverType.All)
                        .ForEach(x => x.SetUnavailable("Получатель должен присутствовать в цитируемом сообщении"));
                }
            }

            // Скорректировать очки релевантности :
            // Если пытаемся отправить сообщение работнику у которого есть доступ к документу +1
            var accessEmployees = document.GetEmployeeAccessList()
                .Where(x => x.ReceiverType == DocumentAccessPermissionReceiverType.Employee)
                .Select(x => x.ReceiverEmployee)
                .ToList();

            accessEmployees.Add(document.AuthorProfile.Employee);
            accessEmployees.Remove(Profile.Employee);

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee)
                .Where(x => x.IsAvailable && !accessEmployees.Contains(x.Value.Employee))
                .ForEach(x => x.Comment = "Будет выдан доступ к документу");

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee)
                .Where(x => accessEmployees.Contains(x.Value.Employee))
                .ForEach(x => x.RelevanceScore += 1);

            // И то же для подразделений (по аналогии)
            var accessOrgUnits = accessEmployees.SelectMany(x => x.Appointments.Where(a => a.IsActive))
                .Select(x => x.OperationOrgUnit)
                .SelectMany(x => x.GetOrgUnitAndDescendants())
                .Distinct()
                .ToList();

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.OrgUnit)
                .Where(x => x.IsAvailable && !accessOrgUnits.Contains(x.Value.OrgUnit))
                .ForEach(x => x.Comment = "Будет выдан доступ к документу");

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.OrgUnit)
                .Where(x => accessOrgUnits.Contains(x.Value.OrgUnit))
                .ForEach(x => x.RelevanceScore += 1);

            // Определяем ограничения по документу
            switch (document.Type.DiscussionMessageReceiverScope)
            {
                case DiscussionMessageReceiverScope.All:
                    break;
                case DiscussionMessageReceiverScope.EmployeeAndMyself:
                {
                    items.Where(x => x.Value.Type.In(
                            DiscussionMessageReceiverType.All,
                            DiscussionMessageReceiverType.OrgUnit))
                        .ForEach(x => x.SetUnavailable("Можно отправить только персональные сообщения"));

                    break;
                }
                case DiscussionMessageReceiverScope.Myself:
                {
                    items.Where(x => !x.Value.Type.In(DiscussionMessageReceiverType.SenderProfile))
                        .ForEach(x => x.SetUnavailable("Можно отправить сообщения только самому себе"));

                    break;
                }
                default:
                    throw new SwitchExpressionException(document.Type.DiscussionMessageReceiverScope);
            }

            var scopeEmployees = document.GetAllListHolders()
                .Select(x =>
                {
                    return x.Value switch
                    {
                        Appointment a => a.Employee,
                        Employee employee => employee,
                        _ => null
                    };
                })
                .Where(x => x != null)
                .Distinct()
                .ToList();

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee)
                .Where(x => scopeEmployees.Contains(x.Value.Employee))
                .ForEach(x => x.RelevanceScore += 1);

            var scopeAppointments = scopeEmployees
                .SelectMany(x => x.Appointments.Where(a => a.IsActive))
                .ToList();

            var scopeOrgUnits = scopeAppointments
                .Select(x => x.OperationOrgUnit)
                .Union(scopeAppointments.Select(x => x.OrgUnit))
                .Distinct()
                .ToList();

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.OrgUnit)
                .Where(x => scopeOrgUnits.Contains(x.Value.OrgUnit))
                .ForEach(x => x.RelevanceScore += 1);

            var updateAccessAction = DocumentApi.GetActionFor<UpdateAccessDocumentCommand>(document, Profile);
            if (updateAccessAction == null || !updateAccessAction.CanExecute(document, Profile))
            {
                SetUnavailableDueToAccess(scopeEmployees, scopeOrgUnits, items);
            }
        }

        protected override IEnumerable<AutocompleteItem<DiscussionMessageReceiver>> ApplyTermToEntity(IEnumerable<AutocompleteItem<DiscussionMessageReceiver>> query)
        {
            return query;
        }

        protected override IOrderedEnumerable<AutocompleteItem<DiscussionMessageReceiver>> ApplyOrder(IEnumerable<AutocompleteItem<DiscussionMessageReceiver>> query)
        {
            return query.OrderBy(x => 1);
        }

        protected override object Convert(DiscussionMessageReceiver entity) => entity.ToViewDTO();

        private List<DiscussionMessageReceiver> GetDefaultDiscussionMessageReceivers()
        {
            return Term.IsNullOrWhiteSpace()
                ? DefaultReceivers.ToList()
                : DefaultReceivers
                    .Where(x => x.Name.Contains(Term, StringComparison.OrdinalIgnoreCase))
                    .ToList();
        }

        private void SetUnavailableDueToAccess(IReadOnlyList<Employee> documentScopeEmployees, IReadOnlyList<OrgUnit> documentScopeOrgUnits, ICollection<AutocompleteItem<DiscussionMessageReceiver>> items)
        {
            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.Employee)
                .Where(x => !documentScopeEmployees.Contains(x.Value.Employee))
                .ForEach(x => x.SetUnavailable("Нет доступа к документу"));

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.OrgUnit)
                .Where(x => x.Value.OrgUnit.Boss == null || !documentScopeEmployees.Contains(x.Value.OrgUnit.Boss))
                .ForEach(x => x.SetUnavailable("Нет доступа к документу"));

            items.Where(x => x.Value.Type == DiscussionMessageReceiverType.OrgUnit)
                .Where(x => !documentScopeOrgUnits.Contains(x.Value.OrgUnit))
                .ForEach(x => x.SetUnavailable("Нет доступа к документу"));
        }
    }
}
