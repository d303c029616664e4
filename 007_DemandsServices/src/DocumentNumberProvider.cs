using System;

using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Common;


namespace Demands.Services
{
  public class DocumentNumberProvider
  {
    private static IDocumentNumberDataService _documentNumberData => Demands.Core.Service<IDocumentNumberDataService>.GetInstance();

    public DocumentNumber GetNewNumber()
    {
      // Numbers are keyed by a two-digit year plus month, e.g. March 2025 gives "2503", so each
      // month draws from its own sequence.
      var year = SystemTime.Now.ToString("yyMM");
      var number = _documentNumberData.ReserveNumber(year);
      return new DocumentNumber(year, number);
    }

    /// <summary>
    /// Получить новый номер внутренней классификации
    /// </summary>
    /// <param name="registrationDate">Дата регистрации номера</param>
    /// <returns>Номер</returns>
    public string? GetNewInternalSecurityClassificationNumber(DateTime registrationDate)
    {
      // The prefix "isc" keeps this sequence apart from the confidential one; a null reservation
      // is passed on as null rather than turned into a number.
      var number = _documentNumberData.ReserveRegistrationNumber("isc", registrationDate, 5)?.ToString();

      if (number is null)
        return null;
      // The three-character prefix must stay in step with IsSecurityClassificationNumber, which
      // strips exactly three characters.
      return "ОК-" + number;
    }

    /// <summary>
    /// Получить новый номер конфиденциальной классификации
    /// </summary>
    /// <param name="registrationDate">Дата регистрации номера</param>
    /// <returns>Номер</returns>
    public string? GetNewConfidentialSecurityClassificationNumber(DateTime registrationDate)
    {
      var number = _documentNumberData.ReserveRegistrationNumber("csc", registrationDate, 5)?.ToString();

      if (number is null)
        return null;
      return "КФ-" + number;
    }

    /// <summary>
    /// Проверить что номер имеет вид номера классификации документа ДСП
    /// </summary>
    /// <param name="number">Проверяемый номер</param>
    /// <returns>Если номер имеет вид номера классификации документа ДСП вернется истина, иначе - ложь</returns>
    public bool IsSecurityClassificationNumber(string? number)
    {
      // Length above 3 makes sure at least one character follows the prefix; the rest must parse
      // as a long, so "ОК-12" passes and "ОК-" or "ОК-1a" fail.
      if (!string.IsNullOrEmpty(number) && number.Length > 3)
        if (number.StartsWith("ОК-") || number.StartsWith("КФ-"))
          if (long.TryParse(number[3..], out _))
            return true;
      return false;
    }
  }
}
