namespace Garveto
{
  using System.Collections;
  using UnityEngine;

  /// <summary>
  /// Scene that leaves fading to the base MainScene and, each frame, runs the GameStateManager
  /// until a scene change is requested.
  /// </summary>
  public class RenderTestScene : MainScene
  {
    public RenderTestScene()
    {
    }

    public override IEnumerator OnFadeIn()
    {
      yield return StartCoroutine(base.OnFadeIn());
      yield break;
    }

    public override IEnumerator MainLoop()
    {
      while (true)
      {
        // Checked before Run, so no state runs once a scene change is pending.
        if (SingletonMonoBehaviour<GameManager>.instance.IsChangeScene())
          yield break;
        SingletonMonoBehaviour<GameStateManager>.instance.Run();
        yield return (object) null;
      }
    }

    public override IEnumerator OnFadeOut(
      string nextSceneName,
      SceneChangeManager.Scene nextScene)
    {
      yield return StartCoroutine(base.OnFadeOut(nextSceneName, nextScene));
      yield break;
    }
  }
}
