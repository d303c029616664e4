/*
 * Signature record: the time it was made, the signer's profile and a comment.
 */
using Demands.Application.View.DTO.User;
namespace Demands.Application.View.DTO.Signatures;
public class SignatureViewDTO : ViewDTO
{
    public Guid Id { get; set; }
    public DateTime Time { get; set; }
    public ProfileViewDTO SignerProfile { get; set; }
    public string Comment { get; set; }
}
