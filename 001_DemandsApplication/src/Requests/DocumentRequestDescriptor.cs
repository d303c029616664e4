/*
 * Request descriptor carrying a document type, whose name ToString places before the base
 * description.
 */
using System;
using Demands.Request;

namespace Demands.Application.Requests
{
	public class DocumentRequestDescriptor : RequestDescriptor
	{
		public Type DocumentType { get; set; }

		public override string ToString()
		{
			return $"{DocumentType.Name}: {base.ToString()}";
		}
	}
}
