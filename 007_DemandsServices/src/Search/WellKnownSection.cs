namespace Demands.Services.Search;

/// <summary>
/// Fixed ids of the sections and tabs that other code refers to (the landing section, the counter
/// of unread history). The ids are stored with the sections, so they must not change.
/// </summary>
public static class WellKnownSection
{
    public static class ProfileHistory
    {
        public static readonly Guid Id = new Guid("{41490F23-3BB4-4461-9BDD-CCACFEF00AB9}");
        public static readonly Guid UnreadHistoryTabId = new Guid("{ABA083D7-5280-43FE-B34E-8CC71C186688}");
    }

    public static class ImplementationControl
    {
        public static readonly Guid Id = new Guid("{6940D8C2-423A-474D-8B61-0A1E9A78400C}");
        public static readonly Guid TasksTabId = new Guid("{6F015CA8-00FD-4FAC-8E45-BA28CB4AA730}");
        public static readonly Guid ImplementedTasksTabId = new Guid("{D03B625C-66CD-49BA-A778-185754C9DEE5}");
    }

    public static class OnSign
    {
        public static readonly Guid Id = new Guid("{A40E3FFC-58FF-4A86-BD81-6DC38566E1E4}");
    }

    public static class InWork
    {
        public static readonly Guid Id = new Guid("{E9484170-A6EB-4598-B65C-3E7FF5F06E3A}");
    }

    public static class All
    {
        public static readonly Guid Id = new Guid("{A8B11697-C0C5-4854-ABA8-6ED3FE8B86F4}");
        public static readonly Guid AllDocumentsTabId = new Guid("{9FB153AF-1605-45BB-9274-B075735B4F73}");
    }
}
