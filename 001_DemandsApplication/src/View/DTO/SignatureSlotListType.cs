namespace Demands.Application.View.DTO;

/// <summary>
/// Each member names one kind of signature list on a document.
/// </summary>
public enum SignatureSlotListType
{
    Approvement, //Согласование
    Preapprovement, //Предварительное согласование
    Acquaintance, //Ознакомление
    PersonalAcquaintance, //Персональное ознакомление
    Implementation, //Исполнение
    OriginalIssue, //Выдача оригинала
    Empowerment //Утверждение
}
