// Stand-in for the Voxel Busters NetworkConnectivity service: nothing to watch here.
namespace VoxelBusters.NativePlugins
{
	public class NetworkConnectivity
	{
		public void Initialise() { }
	}
}
