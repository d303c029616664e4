/*
 * Fills templates for history entries, print output and formatted messages from employees and
 * profiles, and adjusts word endings to a gender. One Format overload takes a nullable viewer
 * before the actors.
 */
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.LanguageUtils;

public interface IActivityTextEngine
{
    string ProcessHistoryTemplate(string template, Profile authorProfile, Employee receiver);
    string ProcessHistoryTemplate(string template, Employee realAuthor, Employee author, Employee receiver);
    string ProcessPrintTemplate(string template, Employee employee);
    string ReplaceEndings(string source, Gender gender);
    string Format(string template, Employee? viewer, params object[] actors);
    string Format(string template, params object[] actors);
}
