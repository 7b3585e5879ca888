using UnityEngine;

/// <summary>
/// 摄像机工具
/// </summary>
public class CameraUtility
{
	/// <summary>
	/// 把摄像机移到 pos + offset（x、y），保留摄像机自己的 z
	/// </summary>
	public static void AdjustCameraPosition(Vector3 pos, Camera camera, Vector3 offset)
	{
		camera.transform.position = new Vector3(pos.x + offset.x, pos.y + offset.y, camera.transform.position.z);
	}
}
