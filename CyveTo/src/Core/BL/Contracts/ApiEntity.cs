/*
 * Abstract Entity subtype that carries the Ignore attribute and adds no members of its own.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;

namespace CyveTo.Core.BL.Contracts
{
	[Ignore]
	public abstract class ApiEntity : Entity
	{
	}
}
