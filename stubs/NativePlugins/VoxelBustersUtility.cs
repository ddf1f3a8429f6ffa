// Stand-in for the Voxel Busters VoxelBusters.Utility namespace, which the game imports but does not use.
namespace VoxelBusters.Utility
{
	/// <summary>Marker so that the namespace exists.</summary>
	public static class NamespaceMarker { }
}
