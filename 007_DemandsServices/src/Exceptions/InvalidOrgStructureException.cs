/*
 * Error for an invalid organisational structure. The parameterless form uses a fixed message that
 * tells the user to contact an administrator.
 */
namespace Demands.Services.Exceptions
{
    public class InvalidOrgStructureException : DemandsException
    {
        public InvalidOrgStructureException(string message)
            : base(message)
        {
        }

        public InvalidOrgStructureException()
            : this("Ошибка оргструктуры. Обратитесь к администратору")
        {

        }
    }
}
