/*
 * Holds a user id, an email address and a password reset token as one result.
 */
using System;

namespace Demands.Services
{
  public class RequestPasswordResetResult
  {
    public Guid UserId { get; set; }

    public string Email { get; set; }

    public string PasswordResetToken { get; set; }
  }
}
