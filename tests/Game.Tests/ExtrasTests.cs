using Garveto;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Jobs 14 (colosseum and extra dungeon), 18 (rendering set-up) and 19 (ending and staff roll).
	public class ExtrasTests
	{
		// Job 18: the boot's RenderManager.Initialize builds the render cameras and lights under the
		// manager and joins the main camera, whose manager hands each frame's cut and view on.
		[Fact]
		public void RenderManagerJoinsTheMainCameraAndItsRenderCamerasAndLights()
		{
			Assert.NotNull(GameBoot.root);
			Camera main = MainCameraManager.instance.camera;
			Assert.Same(main, RenderCameraUtility.mainCamera);
			Assert.NotNull(main.GetComponent<RenderCameraMain>());
			RenderCameraManager cameras = RenderManager.CameraManager;
			RenderLightManager lights = RenderManager.LightManager;
			Assert.All(new Component[] { cameras.shadow, cameras.bloom, cameras.transparent, cameras.blendBuffer, cameras.reflection, lights.characterRimLight, lights.specularLight },
				part => Assert.Same(RenderManager.instance.transform, part.transform.parent));
			Transform target = new GameObject("CameraTarget").transform;
			target.position = new Vector3(200f, 0f, 200f);
			int cut = RenderCameraUtility.cutNumberMainCamera;
			MainCameraManager.instance.SetTarget(target, true);
			PlayerLoop.Step();
			Assert.Equal(cut + 1, RenderCameraUtility.cutNumberMainCamera);
			Assert.True(RenderCameraUtility.TestPlanesPoint(target.position));
			Assert.False(RenderCameraUtility.TestPlanesPoint(Vector3.zero));
			MainCameraManager.instance.ClearTarget();
			Object.Destroy(target.gameObject);
		}

		// Job 19: the ending scene rolls the staff credits once, then goes back to the title.
		[Fact]
		public void TheEndingRollsTheStaffCreditsThenGoesBackToTheTitle()
		{
			Assert.NotNull(GameBoot.Title());
			SceneChangeManager.instance.ChangeScene("Ending", SceneChangeManager.Scene.Ending);
			Endroll endroll = null;
			Assert.True(GameBoot.StepUntil(() => (endroll = Object.FindObjectOfType<Endroll>()) != null && endroll.isPlaying));
			Assert.Equal(180f, endroll.scrollTime);
			Assert.True(GameBoot.StepUntil(() => SceneChangeManager.currentSceneName == "Title", 20000));
			Assert.True(endroll == null);
		}
	}
}
