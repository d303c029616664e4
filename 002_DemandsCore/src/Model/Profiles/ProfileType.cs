namespace Demands.Core.Model.Profiles;

/// <summary>
/// Personal is 0, so an unset profile type reads as Personal.
/// </summary>
public enum ProfileType
{
    Personal,
    Assistant,
    Substitute,
    Successor,

    // Aliases: names other parts use for the members above (same values).
    RealPerson = Personal, // read by 008 SignatureExtensions
    Common = Personal, // read by SendToApprovement note
    Appointment = Personal, // read by 005 PrintDTOExtensions
    Employee = Personal, // read by 005 PrintDTOExtensions
    ESIGNER = Personal, // read by the delegation implementor autocomplete
    Assistance = Assistant, // read by DocumentMiscService
    Secretarial = Assistant, // read by 003 SignatureSlotPrintDTOConverter
    Substitution = Substitute // read by DocumentMiscService
}
