namespace Demands.Core.Model.Signatures;

/// <summary>
/// CadesT is the CAdES-T profile, which adds a signature timestamp. PKCS7 is 0 and the default.
/// </summary>
public enum DigitalSignatureType
{
    /// <summary>
    /// Усиленная квалифицированная электронная подпись.
    /// </summary>
    PKCS7,

    /// <summary>
    /// Усиленная квалифицированная электронная подпись типа CAdES-T.
    /// </summary>
    CadesT,

    // Aliases: names other parts use for the members above (same values).
    Digital = PKCS7 // set by AcceptDocument: the plain qualified signature, the default
}
