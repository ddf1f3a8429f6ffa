// Stand-in for Unity's Camera: an orthographic view used to turn screen points into rays and back.
using System.Linq;

namespace UnityEngine
{
	/// <summary>An orthographic camera looking along its transform's forward.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);

		/// <summary>The first active, enabled camera tagged "MainCamera".</summary>
		public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera"));

		public float aspect => (float)Screen.width / Screen.height;

		/// <summary>A ray along the camera's forward from the point of its view plane under the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			var local = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, 0);
			var rot = transform.rotation;
			return new Ray(transform.position + rot * local, rot * Vector3.forward);
		}

		/// <summary>The screen point (pixels, z = distance along forward) of a world point: ScreenPointToRay's inverse.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (local.y / orthographicSize + 1) / 2 * Screen.height, local.z);
		}
	}
}
