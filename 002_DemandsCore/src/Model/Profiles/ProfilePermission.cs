namespace Demands.Core.Model.Profiles;

/// <summary>
/// Document permissions take 0 to 31, and list-editing permissions start at 100. The values 32 to
/// 99 are unused. Every value is explicit, so adding a member shifts no other, but renumbering
/// changes which permission a saved integer stands for. Casting an integer that falls in the gap
/// gives an undefined member rather than failing, and Enum.IsDefined tells the two cases apart.
/// </summary>
public enum ProfilePermission
{
    /// <summary>
    /// Разрешение на создание ОРД
    /// </summary>
    CreateDemand = 0,

    /// <summary>
    /// Разрешение на повторную отправку ОРД получателям
    /// </summary>
    ResendDemand = 1,

    /// <summary>
    /// Разрешение на прием ОРД
    /// </summary>
    AcceptDemand = 2,

    /// <summary>
    /// Разрешение на отклонение ОРД
    /// </summary>
    RejectDemand = 3,

    /// <summary>
    /// Отказ от исполнения ОРД
    /// </summary>
    RefuseToAccomplishDemand = 4,

    /// <summary>
    /// Отказ от подписания ОРД
    /// </summary>
    RefuseToSignDemand = 5,

    /// <summary>
    /// Разрешение на редактирование ОРД
    /// </summary>
    UpdateDemand = 6,

    /// <summary>
    /// Разрешение на отзыв ОРД
    /// </summary>
    RevokeDemand = 7,

    /// <summary>
    /// Разрешение на исполнение ОРД
    /// </summary>
    AccomplishDemand = 8,

    /// <summary>
    /// Разрешение на включение ОРД в план контроля
    /// </summary>
    EnableDemandInControl = 9,

    /// <summary>
    /// Разрешение на исключение ОРД из плана контроля
    /// </summary>
    DisableDemandInControl = 10,

    /// <summary>
    /// Разрешение на редактирование доступа к ОРД
    /// </summary>
    UpdateDemandAccess = 11,

    /// <summary>
    /// Разрешение на ответ на ОРД
    /// </summary>
    ReplyDemand = 12,

    /// <summary>
    /// Разрешение на назначение ответственного исполнителя ОРД
    /// </summary>
    SetDemandResponsible = 13,

    /// <summary>
    /// Разрешение на редактирование статуса текста ОРД
    /// </summary>
    UpdateDemandTextStatus = 14,

    /// <summary>
    /// Разрешение на создание новых ознакомлений
    /// </summary>
    CreateDemandAcquaintance = 15,

    /// <summary>
    /// Разрешение ознакомления с ОРД
    /// </summary>
    AcquaintDemand = 16,

    /// <summary>
    /// Разрешение на удаление ОРД
    /// </summary>
    DeleteDemand = 17,

    /// <summary>
    /// Разрешение на делегирование подписи ОРД
    /// </summary>
    DelegateDemandSign = 18,

    /// <summary>
    /// Разрешение на отзыв скрепы ОРД
    /// </summary>
    RevokeDemandSign = 19,

    /// <summary>
    /// Разрешение на снятие
    /// скрепы с согласования ОРД
    /// </summary>
    GiveBackDemandSign = 20,

    /// <summary>
    /// Разрешение на повторное согласование ОРД
    /// </summary>
    ReturnDemandToWork = 21,

    /// <summary>
    /// Разрешение на получение рекомендации согласующего сотрудника (не роль)
    /// </summary>
    TakeDemandInWork = 22,

    /// <summary>
    /// Разрешение, на возможность эскалации подписи ОРД
    /// </summary>
    EscalateDemandSign = 23,

    /// <summary>
    /// Разрешение на отмена отклонения подписи (доступно только Отправителю ОРД)
    /// </summary>
    RevertRejectDemand = 24,

    /// <summary>
    /// Отмена правки документа
    /// </summary>
    RevertEditDemand = 25,

    /// <summary>
    /// Разрешение назначить исполнение себе.
    /// </summary>
    SetOneselfDemandResponsible = 26,

    /// <summary>
    /// Разрешение на отмену исполнения.
    /// </summary>
    UnsetOneselfDemandResponsible = 27,

    /// <summary>
    /// Предварительное согласование документа.
    /// </summary>
    SendDemandToPreapprovement = 28,

    /// <summary>
    /// Разрешение на одобрение скрепы документа в предварительном согласовании.
    /// </summary>
    PreacceptDemand = 29,

    /// <summary>
    /// Разрешение на отклонение скрепы документа в предварительном согласовании.
    /// </summary>
    PrerejectDemand = 30,

    /// <summary>
    /// Разрешение на добавление получателей ОРД.
    /// </summary>
    AddReceiversDemand = 31,
        
    /// <summary>
    /// Разрешение на управление списком помощников.
    /// </summary>
    EditAssistants = 100,
        
    /// <summary>
    /// Разрешение на управление списком представителей.
    /// </summary>
    EditRepresentatives = 101,
        
    /// <summary>
    /// Разрешение на управление списком назначенных со ответствий ОЕ и роли.
    /// </summary>
    EditSubstitutions = 102,
        
    /// <summary>
    /// Разрешение на управление списком руководителей по отделу.
    /// </summary>
    EditOrgUnitRoleEditors = 103,
        
    /// <summary>
    /// Разрешение на управление списком согласующего сотрудника.
    /// </summary>
    EditCoordinators = 104,

    /// <summary>
    /// Разрешение на редактирование ролей сотрудников во всех ОЕ.
    /// </summary>
    EditRolesInAllOrgUnits = 105,

    // Aliases: names the actions and view handlers check for the permissions above (same values).
    CreateDocuments = CreateDemand, // read by CreateDocument
    DocumentCreator = CreateDemand, // read by DocumentTypeFactory
    Clerk = CreateDemand, // read by SendToApprovement: the author sends what he created
    HasApproverPermissions = AcceptDemand, // read by AcceptDocument
    SignerSigning = AcceptDemand, // read by RevertAccept: an approver takes back his acceptance
    SignSigning = RejectDemand, // read by RejectDocument
    EmployeeAccess = UpdateDemand, // read by EditDocument
    HasControlPermissions = UpdateDemand, // read by EditErrand
    HasCommonPermissions = RevokeDemand, // read by RevokeMulticastAnnouncement
    Implementing = AccomplishDemand, // read by Implement/MarkAsReadyForImplement
    ImplementDocument = AccomplishDemand, // read by TakeInWorkResponsibility view handler
    ImplementDocuments = AccomplishDemand, // read by AcquaintanceWithDocument view handler
    Implementation = AccomplishDemand, // read by SendToAcquaintance view handler
    CanCreateAnswer = ReplyDemand, // read by SetAnswer
    SetResponsibles = SetDemandResponsible, // read by several view handlers
    AppointResponsibles = SetDemandResponsible, // read by SendToAcquaintance view handler
    ChangingDocumentsAcquaintanceDistribution = CreateDemandAcquaintance, // read by EditAcquaintanceDistribution
    CreateDelegation = DelegateDemandSign, // read by DelegateSign
    SignatureRevocation = RevokeDemandSign, // read by RevokeSign
    GiveBackSigningDelegation = GiveBackDemandSign, // read by GiveBackSign
    DocumentSigning = ReturnDemandToWork, // read by ReturnToWorkResponsibility/RevertRefuseToApprove
    DocumentApprovementTakeInWork = TakeDemandInWork, // read by TakeInWork/TakeInWorkResponsibility
    TakeInWork = TakeDemandInWork, // read by Accept view handler
    InWorkImplementor = TakeDemandInWork, // read by TakeInWork view handler
    InWorkResponsible = TakeDemandInWork, // read by TakeInWork view handler
    EscalateApproving = EscalateDemandSign, // read by EscalateSign
    DocumentReject = RevertRejectDemand, // read by RevertReject
    DocumentEdit = RevertEditDemand, // read by RevertEdit
    CanSetOneselfImplementationResponsible = SetOneselfDemandResponsible, // read by SetOneselfResponsible
    Demands_UnsetOneselfResponsible = UnsetOneselfDemandResponsible, // read by UnsetOneselfResponsible
    CanProcessDocuments = SendDemandToPreapprovement // read by SendToPreapprovement
}
