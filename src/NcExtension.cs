/*
 * Static effect helpers: list shader color property names, stop any RenderEffectUnit on an object
 * or its parents rather than destroying it, and pick a camera.
 */
using UnityEngine;

public class NcExtension
{
	public static string[] GetMaterialColorNameTable()
	{
		string[] names = new string[] {
			"_Color"
			, "_TintColor"
			, "_EmisColor"
			, "AlbedoColor"
			, "AlbedoColor2nd"
			, "_Color1st"
			, "_Color2nd"
		};
		return names;
	}

	public static void DestroyObject(GameObject gameObject)
	{
		if (gameObject != null) {
			Garveto.RenderEffectUnit[] unit = gameObject.GetComponentsInParent<Garveto.RenderEffectUnit>();
			// When units are found, the object itself is not destroyed here.
			if (unit != null && unit.Length > 0) {
				for (int i = 0; i < unit.Length; ++i) {
					unit[i].Stop(null);
				}
			} else {
				GameObject.Destroy(gameObject);
			}
		}
	}

	public static Camera GetMainCamera()
	{
		Camera cameraObj = Garveto.RenderCameraUtility.mainCamera;
		// Camera.main is used only when the utility's camera is null.
		if (cameraObj == null) { cameraObj = Camera.main; }
		return cameraObj;
	}
}
