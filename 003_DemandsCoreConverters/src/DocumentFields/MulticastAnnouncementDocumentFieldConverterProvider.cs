using Demands.Application;
using Demands.Core.Converters.Public.DocumentFields;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Types.Factories;

namespace Demands.Core.Converters.DocumentFields
{
    /// <summary>
    /// The announcement's own fields, kept as the announcement reads them (MulticastAnnouncement):
    /// the receiving org units as a list of org units, the "important" mark and the "send to all" mark
    /// (which the edit's screen reads) as flags.
    /// </summary>
    public class MulticastAnnouncementDocumentFieldConverterProvider : IDocumentFieldConverterProvider
    {
        public Guid? DocumentTypeId => MulticastAnnouncementTypeFactory.DocumentTypeId;

        public Dictionary<string, IDocumentFieldConverter> Get() => new()
        {
            [DocumentField.MulticastAnnouncementReceiversOrgUnits] = new ReceiversOrgUnitsConverter(),
            [DocumentField.MulticastAnnouncementImportant] = new ImportantConverter(),
            [DocumentField.SendToAll] = new SendToAllConverter()
        };

        private sealed class ReceiversOrgUnitsConverter : OrgUnitListDocumentFieldConverter;

        private sealed class ImportantConverter : BooleanDocumentFieldConverter;

        private sealed class SendToAllConverter : BooleanDocumentFieldConverter;
    }
}
