/*
 * Builds one fixed catalogue of search token definitions, each created from an identifier string
 * and a Russian label, and exposes it three ways: typed properties, lookup by name through Get,
 * and curated subsets. The constructor does all the work once: properties are assigned inside the
 * dictionary initializer, then the subset lists are built from those properties. The API search
 * set extends the view search set with four extra tokens, and the default suggest set is drawn
 * from the full suggest set, which itself lies within the view search set. Afterwards the results
 * change only if the protected fields are reassigned.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Search;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Search
{
	/// <summary>
	/// Each instance creates its own TokenDefinition objects, so its properties, dictionary and
	/// subset lists share objects only with each other, not with another instance.
	/// </summary>
	public class TokenDefinitionProvider
	{
		/// <summary>
		/// Each property below is get-only and gets its value from an assignment expression inside
		/// the constructor's first list; a property left out of that list would stay null and be
		/// missing from Get and AllDefinitions. Several, such as Text, LastEditTime or
		/// DiscussionIsRead, appear in no subset list and are reachable only through the property,
		/// Get or AllDefinitions.
		/// </summary>
		public TokenDefinition DocumentType { get; }
		public TokenDefinition Text { get; }
		public TokenDefinition Number { get; }
		public TokenDefinition Year { get; }
		public TokenDefinition Month { get; }
		public TokenDefinition AuthorEmployee { get; }
		public TokenDefinition AuthorOrgUnit { get; }
		public TokenDefinition Tag { get; }
		public TokenDefinition ImplementorEmployee { get; }
		public TokenDefinition ReceiverOrgUnit { get; }
		public TokenDefinition ApproverEmployee { get; }
		public TokenDefinition DocumentUserStatus { get; }
		public TokenDefinition DiscussionIsRead { get; }
		public TokenDefinition AttachmentCount { get; }
		public TokenDefinition Deadline { get; }
		public TokenDefinition Predeadline { get; }
		public TokenDefinition CreateTime { get; }
		public TokenDefinition CreateDate { get; }
		public TokenDefinition LastApprovementDelegationTime { get; }
		public TokenDefinition LastImplementationDelegationTime { get; }
		public TokenDefinition LastApprovementTime { get; }
		public TokenDefinition LastImplementationTime { get; }
		public TokenDefinition LastImplementationDeliveryTime { get; }
		public TokenDefinition LastApprovementDeliveryTime { get; }
        public TokenDefinition LastEditTime { get; }
		public TokenDefinition DocumentTypeHint { get; }
		public TokenDefinition AccessGranterEmployee { get; }
        public TokenDefinition SecurityClassification { get; }
        public TokenDefinition SecurityClassificationNumber { get; }
        public TokenDefinition TaskListItemTitle { get; }
        public TokenDefinition TaskListItemNumber { get; }
        public TokenDefinition TaskListItemPendingTime { get; }
        public TokenDefinition TaskListItemStartTime { get; }
        public TokenDefinition TaskListItemPredeadline { get; }
        public TokenDefinition TaskListItemDeadline { get; }
        public TokenDefinition TaskListItemImplementationState { get; }
        public TokenDefinition TaskListItemVerificationState { get; }
        public TokenDefinition TaskListItemResponsible { get; }
        public TokenDefinition TaskListItemRootId { get; }
        public TokenDefinition TaskListItemImplementedTime { get; }
        public TokenDefinition ReferenceNumber { get; }
        public TokenDefinition RegistrationNumber { get; }
        public TokenDefinition Registry { get; }
        public TokenDefinition CorrespondenceForm { get; }
        public TokenDefinition Contractor { get; }
        public TokenDefinition ContractorRepresentative { get; }
        public TokenDefinition OriginalAuthor { get; }
        public TokenDefinition PurchasingId { get; }
		public TokenDefinition OrderNumber { get; }
		public TokenDefinition DigitalOrderAcquaintanceStartTime { get; }
        public TokenDefinition DigitalRatificationRouteSelectionDeadline { get; }
        public TokenDefinition SubstitutionOrderAbsenteeEmployee { get; }
		public TokenDefinition SubstitutionOrderSubstituteEmployee { get; }
		public TokenDefinition SubstitutionOrderFrom { get; }
		public TokenDefinition SubstitutionOrderTo { get; }
		public TokenDefinition OvertimeWorkOrderOrgUnit { get; }
		public TokenDefinition OvertimeWorkOrderAttendanceDate { get; }
		public TokenDefinition EquipmentName { get; }
		public TokenDefinition InventoryNumber { get; }
		public TokenDefinition ApprovementStateDate { get; }
		public TokenDefinition ListItemTitle { get; }
		public TokenDefinition ListItemSubtitle { get; }
		public TokenDefinition DocumentState { get; }
		public TokenDefinition DocumentLocalState { get; }
		public TokenDefinition AcquaintanceProgress { get; }
		public TokenDefinition PreapprovementProgress { get; }
		public TokenDefinition ImplementationProgress { get; }
		public TokenDefinition CoordinationProgress { get; }
		public TokenDefinition ReadDiscussionMessages { get; }
		public TokenDefinition DiscussionMessages { get; }
		public TokenDefinition DeadlinePostponement { get; }
		public TokenDefinition DetailConsCode { get; }
		public TokenDefinition ToolType { get; }
		public TokenDefinition Material { get; }
		public TokenDefinition ManipulationType { get; }
		public TokenDefinition VacationOwner { get; }
		public TokenDefinition ConsCode { get; }
		public TokenDefinition DeviationText { get; }
		public TokenDefinition TechnicalJustification { get; }
		public TokenDefinition MeetingParticipants { get; }
		public TokenDefinition MeetingChairman { get; }
		public TokenDefinition MeetingSecretary { get; }
		public TokenDefinition ContractNumber { get; }
		public TokenDefinition ContractDate { get; }
		public TokenDefinition GovernmentContractId { get; }
		public TokenDefinition GovernmentContractNumber { get; }
		public TokenDefinition GovernmentContractDate { get; }
		public TokenDefinition Supplier { get; }
		public TokenDefinition SpecificationNumber { get; }
		public TokenDefinition SpecificationDate { get; }
		public TokenDefinition AgreementNumber { get; }
		public TokenDefinition AgreementDate { get; }
		/// <summary>
		/// Looks the name up in _definitions through the GetOrDefault extension; the dictionary
		/// uses the default string comparer, so matching is exact and case-sensitive, and a name
		/// differing only in letter case is a different key.
		/// </summary>
		public TokenDefinition Get(string definitionName) => _definitions.GetOrDefault(definitionName);

		/// <summary>
		/// Keyed by each definition's Name through ToDictionary; two definitions with the same Name
		/// would make ToDictionary throw ArgumentException, and the constructor would fail before
		/// any subset list is built.
		/// </summary>
		protected readonly Dictionary<string, TokenDefinition> _definitions;

        /// <summary>
        /// These four fields are protected and not readonly, so a subclass may replace them after
        /// the base constructor runs; the accessor methods return the stored object itself on every
        /// call rather than a copy.
        /// </summary>
        protected IReadOnlyCollection<TokenDefinition> _viewSearchDefinitions;
        /// <summary>
        /// Built from _viewSearchDefinitions with ToList, so it reflects that list as it stood when
        /// the constructor ran, not any later reassignment of the view field.
        /// </summary>
        protected IReadOnlyCollection<TokenDefinition> _apiSearchDefinitions;
        /// <summary>
        /// Read through DefaultSuggestDefinitions; holds the same objects as the matching
        /// properties.
        /// </summary>
        protected IReadOnlyCollection<TokenDefinition> _defaultSuggestDefinitions;
        /// <summary>
        /// Read through AllSuggestDefinitions; a superset of the default suggest tokens.
        /// </summary>
        protected IReadOnlyCollection<TokenDefinition> _allSuggestDefinitions;

        /// <summary>
        /// Order inside the constructor matters: the dictionary initializer assigns the properties,
        /// and only after that do the subset lists read them; building a subset first would fill it
        /// with null entries.
        /// </summary>
        public TokenDefinitionProvider()
		{
			// Each parenthesized assignment stores the new definition in its property and yields
			// that same object as the list element, so the property, the dictionary entry and any
			// subset entry refer to one instance. The list is temporary and only feeds
			// ToDictionary; adding a token needs both a property and an entry here, plus entries
			// in the subset lists where it should appear.
			_definitions = new List<TokenDefinition>
            {
				(DocumentType = new TokenDefinition("DocumentType", "Тип документа")),
				(Text = new TokenDefinition("Text", "Текст")),
				(Number = new TokenDefinition("Number", "Номер документа")),
				(Year = new TokenDefinition("Year", "Год")),
				(Month = new TokenDefinition("Month", "Месяц")),
				(AuthorEmployee = new TokenDefinition("AuthorEmployee", "Автор документа")),
				(AuthorOrgUnit = new TokenDefinition("AuthorOrgUnit", "Отправитель")),
				(Tag = new TokenDefinition("Tag", "Метка")),
				(ImplementorEmployee = new TokenDefinition("ImplementorEmployee", "Ответственный")),
				(ReceiverOrgUnit = new TokenDefinition("ReceiverOrgUnit", "Получатель")),
				(ApproverEmployee = new TokenDefinition("ApproverEmployee", "Согласующий")),
				(DocumentUserStatus = new TokenDefinition("DocumentUserStatus", "Статус документа")),
				(DiscussionIsRead = new TokenDefinition("DiscussionIsRead", "Вся дискуссия прочитана")),
				(AttachmentCount = new TokenDefinition("AttachmentCount", "Количество вложений")),
				(Deadline = new TokenDefinition("Deadline", "Крайний срок")),
				(Predeadline = new TokenDefinition("Predeadline", "Предкрайний срок")),
				(CreateTime = new TokenDefinition("CreateTime", "Дата и время создания")),
				(CreateDate = new TokenDefinition("CreateDate", "Дата создания")),
				(LastApprovementDelegationTime = new TokenDefinition("LastApprovementDelegationTime", "Время делегирования согласования")),
				(LastImplementationDelegationTime = new TokenDefinition("LastImplementationDelegationTime", "Время делегирования завершения")),
				(LastApprovementTime = new TokenDefinition("LastApprovementTime", "Время последнего рассмотрения")),
				(LastImplementationTime = new TokenDefinition("LastImplementationTime", "Время последнего завершения")),
				(LastImplementationDeliveryTime = new TokenDefinition("LastImplementationDeliveryTime", "Время поступления в работу")),
				(LastApprovementDeliveryTime = new TokenDefinition("LastApprovementDeliveryTime", "Время поступления на подпись")),
                (LastEditTime = new TokenDefinition("LastEditTime", "Время последнего редактирования")),
                (DocumentTypeHint = new TokenDefinition("DocumentTypeHint", "Метатип документа")),
				(AccessGranterEmployee = new TokenDefinition("AccessGranterEmployee", "Предоставивший доступ")),
				(SecurityClassification = new TokenDefinition("SecurityClassification", "Гриф секретности")),
				(SecurityClassificationNumber = new TokenDefinition("SecurityClassificationNumber", "Номер грифа секретности")),
				(TaskListItemTitle = new TokenDefinition("TaskListItemTitle", "Заголовок задачи")),
				(TaskListItemNumber = new TokenDefinition("TaskListItemNumber", "Номер задачи")),
				(TaskListItemPendingTime = new TokenDefinition("TaskListItemPendingTime", "Время поступления задачи")),
				(TaskListItemStartTime = new TokenDefinition("TaskListItemStartTime", "Время старта работы над задачей")),
				(TaskListItemPredeadline = new TokenDefinition("TaskListItemPredeadline", "Предкрайний срок задачи")),
				(TaskListItemDeadline = new TokenDefinition("TaskListItemDeadline", "Крайний срок задачи")),
				(TaskListItemImplementationState = new TokenDefinition("TaskListItemImplementationState", "Состояние задачи")),
				(TaskListItemVerificationState = new TokenDefinition("TaskListItemVerificationState", "Состояние проверки задачи")),
				(TaskListItemResponsible = new TokenDefinition("TaskListItemResponsible", "Ответственный по задаче")),
				(TaskListItemRootId = new TokenDefinition("TaskListItemRootId", "Идентификатор корневой задачи")),
				(TaskListItemImplementedTime = new TokenDefinition("TaskListItemImplementedTime", "Время последнего изменения задачи")),
				(ReferenceNumber = new TokenDefinition("ReferenceNumber", "Исходящий номер")),
				(RegistrationNumber = new TokenDefinition("RegistrationNumber", "Регистрационный номер")),
				(Registry = new TokenDefinition("Registry", "Реестр")),
				(CorrespondenceForm = new TokenDefinition("CorrespondenceForm", "Форма корреспонденции")),
				(Contractor = new TokenDefinition("Contractor", "Контрагент")),
				(ContractorRepresentative = new TokenDefinition("ContractorRepresentative", "Контактное лицо контрагента")),
				(OriginalAuthor = new TokenDefinition("OriginalAuthor", "Автор оригинала")),
				(PurchasingId = new TokenDefinition("PurchasingId", "Идентификатор закупки")),
				(OrderNumber = new TokenDefinition("OrderNumber", "Номер приказа")),
                (DigitalOrderAcquaintanceStartTime = new TokenDefinition("DigitalOrderAcquaintanceStartTime", "Срок ознакомления с приказом")),
                (DigitalRatificationRouteSelectionDeadline = new TokenDefinition("DigitalRatificationRouteSelectionDeadline", "Срок определения способа утверждения приказа")),
                (SubstitutionOrderAbsenteeEmployee = new TokenDefinition("SubstitutionOrderAbsenteeEmployee", "Отсутствующий")),
				(SubstitutionOrderSubstituteEmployee = new TokenDefinition("SubstitutionOrderSubstituteEmployee", "Замещающий")),
				(SubstitutionOrderFrom = new TokenDefinition("SubstitutionOrderFrom", "Дата начала замещения")),
				(SubstitutionOrderTo = new TokenDefinition("SubstitutionOrderTo", "Дата конца замещения")),
				(OvertimeWorkOrderOrgUnit = new TokenDefinition("OvertimeWorkOrderOrgUnit", "Подразделение для сверхурочной работы")),
				(OvertimeWorkOrderAttendanceDate = new TokenDefinition("OvertimeWorkOrderAttendanceDate", "Дата привлечения к работе")),
                (ApprovementStateDate = new TokenDefinition("ApprovementStateDate", "Дата согласования")),
                (InventoryNumber = new TokenDefinition("InventoryNumber", "Инвентарный номер")),
                (EquipmentName = new TokenDefinition("EquipmentName", "Оборудование")),
                (ListItemTitle = new TokenDefinition("ListItemTitle", "Заголовок элемента листа")),
                (ListItemSubtitle = new TokenDefinition("ListItemSubtitle", "Подзаголовок элемента листа")),
                (DocumentState = new TokenDefinition("DocumentState", "Состояние документа")),
                (DocumentLocalState = new TokenDefinition("DocumentLocalState", "Пользовательское состояние документа")),
                (AcquaintanceProgress = new TokenDefinition("AcquaintanceProgress", "Прогресс ознакомления")),
                (PreapprovementProgress = new TokenDefinition("PreapprovementProgress", "Прогресс предсогласования")),
                (ImplementationProgress = new TokenDefinition("ImplementationProgress", "Прогресс исполнения")),
                (CoordinationProgress = new TokenDefinition("CoordinationProgress", "Прогресс регистрации")),
                (ReadDiscussionMessages = new TokenDefinition("ReadDiscussionMessages", "Прочитанные сообщения")),
                (DiscussionMessages = new TokenDefinition("DiscussionMessages", "Cообщения")),
                (DeadlinePostponement = new TokenDefinition("DeadlinePostponement", "Перенос срока исполения")),
				(DetailConsCode = new TokenDefinition("DetailConsCode", "Обозначение детали")),
				(ToolType = new TokenDefinition("ToolType", "Тип режущего инструмента")),
				(Material = new TokenDefinition("Material", "Обрабатываемый материал")),
				(ManipulationType = new TokenDefinition("ManipulationType", "Тип обработки")),
				(VacationOwner = new TokenDefinition("VacationOwner", "Отпускник")),
				(ContractNumber = new TokenDefinition("ContractNumber", "Номер договора")),
				(ContractDate = new TokenDefinition("ContractDate", "Дата договора")),
				(GovernmentContractId = new TokenDefinition("GovernmentContractId", "Идентификатор госконтракта")),
				(GovernmentContractNumber = new TokenDefinition("GovernmentContractNumber", "Номер госконтракта")),
				(GovernmentContractDate = new TokenDefinition("GovernmentContractDate", "Дата госконтракта")),
				(Supplier = new TokenDefinition("Supplier", "Поставщик")),
				(SpecificationNumber = new TokenDefinition("SpecificationNumber", "Номер спецификации")),
				(SpecificationDate = new TokenDefinition("SpecificationDate", "Дата спецификации")),
				(AgreementNumber = new TokenDefinition("AgreementNumber", "Номер соглашения")),
				(AgreementDate = new TokenDefinition("AgreementDate", "Дата соглашения")),
				(MeetingParticipants = new TokenDefinition("MeetingParticipants", "Присутствующие на совещании")),
				(MeetingChairman = new TokenDefinition("MeetingChairman", "Председатель совещания")),
				(MeetingSecretary = new TokenDefinition("MeetingSecretary", "Секретарь совещания")),
				(ConsCode = new TokenDefinition("ConsCode", "Обозначение")),
				(DeviationText = new TokenDefinition("DeviationText", "Содержание отступления")),
				(TechnicalJustification = new TokenDefinition("TechnicalJustification", "Техническое обоснование"))

			}.ToDictionary(x => x.Name);

			// Tokens offered for searching in views; Text, the Last...Time tokens and the
			// TaskListItem tokens are not among them, while CreateDate is included and CreateTime
			// is not.
			_viewSearchDefinitions = new List<TokenDefinition>()
            {
                DocumentType,
				Number,
				Year,
				Month,
				AuthorEmployee,
				AuthorOrgUnit,
				Tag,
				ImplementorEmployee,
				ReceiverOrgUnit,
				ApproverEmployee,
				DocumentUserStatus,
				Deadline,
				CreateDate,
				AccessGranterEmployee,
				SecurityClassification,
				SecurityClassificationNumber,
                ReferenceNumber,
				RegistrationNumber,
				Registry,
				CorrespondenceForm,
				Contractor,
				ContractorRepresentative,
				OriginalAuthor,
				PurchasingId,
				OrderNumber,
				EquipmentName,
				InventoryNumber,
				DetailConsCode,
				ToolType,
				Material,
				ManipulationType,
				VacationOwner,
				MeetingParticipants,
				MeetingChairman,
				MeetingSecretary,
				ConsCode,
				DeviationText,
				TechnicalJustification
			};
            // Union yields the view tokens in their order followed by the additions not already
            // present, dropping repeats under TokenDefinition's equality. None of the four
            // additions is in the view list, so the result is that list with AttachmentCount,
            // ApprovementStateDate, DocumentState and DigitalOrderAcquaintanceStartTime appended,
            // snapshotted by ToList.
            _apiSearchDefinitions = _viewSearchDefinitions.Union(new List<TokenDefinition>()
            {
                AttachmentCount,
                ApprovementStateDate,
                DocumentState,
                DigitalOrderAcquaintanceStartTime
            }).Distinct().ToList();

            // Full set of tokens available for suggestions; every one of them also appears in the
            // view search list.
            _allSuggestDefinitions = new List<TokenDefinition>
				{
					DocumentType,
					Year,
					Month,
					AuthorEmployee,
					AuthorOrgUnit,
					Tag,
					ImplementorEmployee,
					ReceiverOrgUnit,
					ApproverEmployee,
					DocumentUserStatus,
					Deadline,
					CorrespondenceForm,
					Contractor,
					OriginalAuthor
				};

			// Smaller starting set for suggestions, all drawn from the full suggest set but in its
			// own order, so it is not a prefix of that set; for example DocumentUserStatus comes
			// before AuthorOrgUnit here but after it there.
			_defaultSuggestDefinitions = new List<TokenDefinition>
			{
				DocumentType,
				Year,
				Month,
				DocumentUserStatus,
				ReceiverOrgUnit,
				AuthorOrgUnit,
				Tag
			};
        }
		
		/// <summary>
		/// Returns the stored list itself; no copy is made per call.
		/// </summary>
		public IReadOnlyCollection<TokenDefinition> DefaultSuggestDefinitions()
		{
			return _defaultSuggestDefinitions;
		}

		/// <summary>
		/// Same instance on each call, built once in the constructor.
		/// </summary>
		public IReadOnlyCollection<TokenDefinition> AllSuggestDefinitions()
		{
			return _allSuggestDefinitions;
		}
        
		/// <summary>
		/// Returns the view search list as built, including its order.
		/// </summary>
		public IReadOnlyCollection<TokenDefinition> ViewSearchDefinitions()
		{
			return _viewSearchDefinitions;
		}

		/// <summary>
		/// Returns the snapshot taken in the constructor, so it keeps the view tokens first and the
		/// four API-only tokens last.
		/// </summary>
		public IReadOnlyCollection<TokenDefinition> ApiSearchDefinitions()
		{
			return _apiSearchDefinitions;
		}

		/// <summary>
		/// Unlike the other accessors, copies the dictionary's values into a new list on each call;
		/// the Dictionary contract does not promise that this order matches the initializer order.
		/// </summary>
		public IReadOnlyCollection<TokenDefinition> AllDefinitions()
		{
			return _definitions.Values.ToList();
		}
	}
}
