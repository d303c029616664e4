/*
 * Checks declension and gender handling resolved from a fresh services host. It covers full names
 * and initials in each case, single names and multi-word phrases, and a correction saved through
 * the change service and then used as a declension rule. It also covers the string, employee and
 * appointment extensions, the post-name service, and gendered template endings with their errors.
 * Appointments are fetched by a numbered id, and the extension methods are expected to give the
 * same results without being handed the host.
 */
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services.PostNames;

namespace Demands.Tests.Services;

/// <summary>
/// Declension of names and phrases, the corrections applied as declension rules, the extensions
/// and post names, through the composition root.
/// </summary>
[Collection("Service locator")]
public sealed class DeclensionTests : IDisposable
{
    /// <summary>
    /// A new host per test instance, released in Dispose. The collection attribute runs these tests
    /// serially with the other classes in the same collection.
    /// </summary>
    private readonly ServicesHost _host = new();
    private readonly IDeclensionService _declension;

    public DeclensionTests()
    {
        _declension = _host.Get<IDeclensionService>();
    }

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// Builds the id from a single digit: 2 gives an id ending in 0002. Numbers above 9 make the
    /// last group 13 digits long, which Guid.Parse rejects.
    /// </summary>
    private Appointment Appointment(int number) =>
        _host.Get<IAppointmentService>().Get(Guid.Parse($"40000000-0000-0000-0000-00000000000{number}"));

    [Fact]
    public void Full_name_of_an_employee_in_each_case()
    {
        // The six cases are listed in enum order, and the expected texts follow that order. The
        // prepositional form carries no preposition.
        var petrova = Appointment(2).Employee;

        Assert.Equal(
            [
                "Петрова Мария Сергеевна", "Петровой Марии Сергеевны", "Петровой Марии Сергеевне",
                "Петрову Марию Сергеевну", "Петровой Марией Сергеевной", "Петровой Марии Сергеевне"
            ],
            new[] { DeclensionCase.Nominative, DeclensionCase.Genitive, DeclensionCase.Dative, DeclensionCase.Accusative, DeclensionCase.Instrumental, DeclensionCase.Prepositional }
                .Select(x => _declension.FullName(petrova, x)));
        // GetAllDeclensions returns the six forms in the same case order as above.
        Assert.Equal(["Иванов", "Иванова", "Иванову", "Иванова", "Ивановым", "Иванове"], _declension.GetAllDeclensions(TextType.MaleLastName, "Иванов"));
        Assert.Equal("Смирнову Д.О.", _declension.LastNameWithInitials(Appointment(6).Employee, DeclensionCase.Dative));
    }

    /// <summary>
    /// Each row gives a text type, a nominative and the expected instrumental. Indeclinable names
    /// keep their form. A phrase led by a common noun comes back lower-cased, while an indeclinable
    /// head word keeps both its form and its capital.
    /// </summary>
    [Theory]
    [InlineData(TextType.MaleLastName, "Достоевский", "Достоевским")]
    [InlineData(TextType.FemaleLastName, "Достоевская", "Достоевской")]
    [InlineData(TextType.MaleLastName, "Толстой", "Толстым")]
    [InlineData(TextType.MaleLastName, "Гоголь", "Гоголем")]
    [InlineData(TextType.MaleLastName, "Глинка", "Глинкой")]
    [InlineData(TextType.MaleLastName, "Римский-Корсаков", "Римским-Корсаковым")]
    [InlineData(TextType.MaleLastName, "Шевченко", "Шевченко")]
    [InlineData(TextType.MaleLastName, "Черных", "Черных")]
    [InlineData(TextType.FemaleLastName, "Шевчук", "Шевчук")]
    [InlineData(TextType.MaleFirstName, "Павел", "Павлом")]
    [InlineData(TextType.MaleFirstName, "Игорь", "Игорем")]
    [InlineData(TextType.MaleFirstName, "Илья", "Ильей")]
    [InlineData(TextType.MaleFirstName, "Василий", "Василием")]
    [InlineData(TextType.FemaleFirstName, "Любовь", "Любовью")]
    [InlineData(TextType.FemaleFirstName, "Ольга", "Ольгой")]
    [InlineData(TextType.MaleMiddleName, "Ильич", "Ильичем")]
    [InlineData(TextType.FemaleMiddleName, "Ильинична", "Ильиничной")]
    [InlineData(TextType.Phrase, "Главный бухгалтер", "главным бухгалтером")]
    [InlineData(TextType.Phrase, "начальник юридического отдела", "начальником юридического отдела")]
    [InlineData(TextType.Phrase, "Бюро пропусков", "Бюро пропусков")]
    [InlineData(TextType.Phrase, "Заведующая складом", "заведующей складом")]
    public void Names_and_phrases_take_the_endings_of_their_pattern(TextType textType, string text, string instrumental)
    {
        Assert.Equal(instrumental, _declension.Text(textType, text, DeclensionCase.Instrumental));
    }

    [Fact]
    public void Phrase_declines_the_head_noun_with_its_adjectives_by_gender_and_animacy()
    {
        Assert.Equal("юридическому отделу", _declension.Phrase("Юридический отдел", DeclensionCase.Dative));
        // With forceCaseRestore and the accusative, the original text comes back unchanged,
        // capital letter included.
        Assert.Equal("Юридический отдел", _declension.Phrase("Юридический отдел", DeclensionCase.Accusative, forceCaseRestore: true));
        Assert.Equal("генерального директора", _declension.Phrase("генеральный директор", DeclensionCase.Accusative));
        // Only the head noun changes; the quoted name after it stays exactly as written.
        Assert.Equal("бухгалтерии ООО «Ромашка»", _declension.Phrase("Бухгалтерия ООО «Ромашка»", DeclensionCase.Genitive));
        // The adverb and the dependent words stay as they are, while the participle takes the case
        // with the noun it governs.
        Assert.Equal("временно исполняющего обязанности директора", _declension.Phrase("временно исполняющий обязанности директора", DeclensionCase.Genitive));
        // The text after the hyphen separator is left untouched.
        Assert.Equal("отделе кадров - бюро", _declension.Phrase("Отдел кадров - бюро", DeclensionCase.Prepositional));
    }

    [Fact]
    public async Task A_saved_correction_is_applied_as_a_declension_rule()
    {
        // Baseline before saving: a lone phrase of that word comes back unchanged.
        Assert.Equal("бюро", _declension.Phrase("бюро", DeclensionCase.Genitive));
        // The correction is stored through the change service like any other change, and the
        // declension service must use it in the same host straight away.
        await _host.Get<IChangeDataService>().Save(new ChangeList
        {
            new SaveDeclensionCorrectionChange
            {
                DeclensionCorrection = new DeclensionCorrectionDataDTO
                {
                    Id = Guid.NewGuid(), TextType = TextType.Phrase, Nominative = "Бюро пропусков", Genitive = "Бюро пропусков", Dative = "Бюро пропусков (дат.)"
                }
            }
        });

        // The correction is found although the first letter differs in case, and its stored dative
        // text is returned as written.
        Assert.Equal("Бюро пропусков (дат.)", _declension.Phrase("бюро пропусков", DeclensionCase.Dative));
        // A phrase correction has no effect on last names.
        Assert.Equal("Петрову", _declension.LastName("Петров", DeclensionCase.Dative, Gender.Male));
        // Exactly the saved phrase correction appears among the phrase cache records, and none
        // appears for male last names.
        Assert.Single(_declension.GetAllCacheRecords(TextType.Phrase));
        Assert.Empty(_declension.GetAllCacheRecords(TextType.MaleLastName));
    }

    [Fact]
    public void Declension_extensions_and_post_names_go_through_the_services()
    {
        // Extensions on strings, employees and appointments are called without the host and must
        // match the services' output.
        Assert.Equal("главному бухгалтеру", "главный бухгалтер".ToPhrase(DeclensionCase.Dative));
        Assert.Equal("Кузнецовой Е.В.", Appointment(4).Employee.ToLastNameWithInitials(DeclensionCase.Genitive));
        Assert.Equal("Иванов Иван Иванович", Appointment(1).Employee.ToFullName(DeclensionCase.Nominative));
        Assert.Equal("юрисконсульту юридического отдела", Appointment(6).GetFullPostNameWithOrgUnitNumbers(DeclensionCase.Dative));
        Assert.Equal("Генеральный директор", Appointment(1).GetFullPostNameWithOrgUnitNumbers());

        var postNames = _host.Get<IPostNameService>();
        // addOrganization appends the organisation after a comma. forceForceAssistant appends
        // whose assistant appointment 7 is.
        Assert.Equal("Бухгалтер 2 категории бухгалтерии, Ромашка", postNames.GetFullPostNameWithOrganization(Appointment(3), addOrganization: true));
        Assert.Equal("Секретарь, помощник Иванова И.И.", postNames.GetFullPostNameWithOrganization(Appointment(7), forceForceAssistant: true));
        // A null appointment gives null rather than an exception.
        Assert.Null(postNames.GetFullPostNameWithOrganizationOrNull(null));
    }

    [Fact]
    public void Gender_endings_and_detection_and_their_errors()
    {
        var gender = _host.Get<IGenderService>();

        // In brackets, [female/male] picks a variant by gender, [ending2] becomes a gendered verb
        // ending, and [((а))] is kept only for the female form.
        Assert.Equal("Подписанная вернулась", gender.Change("Подписанн[ая/ый] вернул[ending2]", Gender.Female));
        Assert.Equal("Подписана", gender.Change("Подписан[((а))]", Gender.Female));
        Assert.Equal("Подписан", gender.Change("Подписан[((а))]", Gender.Male));
        // Either the last name or the first name alone can decide the gender. A last name that
        // shows none gives null.
        Assert.Equal(Gender.Female, gender.DetectIfPossible(new Employee { LastName = "Сидорова", FirstName = "Кармен" }));
        Assert.Equal(Gender.Male, gender.DetectIfPossible(new Employee { FirstName = "Никита" }));
        Assert.Null(gender.DetectIfPossible(new Employee { LastName = "Ким" }));
        // An unclosed bracket and a null template throw, and so does a TextType value outside the
        // enum.
        Assert.Throws<ArgumentException>(() => gender.Change("Подписан[ая/ый", Gender.Male));
        Assert.Throws<ArgumentNullException>(() => gender.Change(null!, Gender.Male));
        Assert.Throws<ArgumentOutOfRangeException>(() => _declension.Text((TextType)42, "Иванов", DeclensionCase.Genitive));
    }
}
