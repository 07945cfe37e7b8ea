/*
 * Chooses between the two storage back ends named by its members.
 */
namespace Bundesliga.Interfaces.Types
{
	public enum StorageType
	{
		SQLite,
		Protobuf
	}
}
