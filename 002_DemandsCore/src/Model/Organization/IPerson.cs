/*
 * A person's first, last and middle names, each settable.
 */
namespace Demands.Core.Model.Organization
{ 
	public interface IPerson
	{
		string FirstName { get; set; }

		string LastName { get; set; }

		string MiddleName { get; set; }
	}
}
