/*
 * NPC is an Actor with no members of its own.
 */
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class NPC : Actor
	{
       
	}
}
