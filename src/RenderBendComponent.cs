/*
 * Hands this object's transform to RenderUtility.SetBendPivot on each frame; on Start it switches
 * off the world map manager's isEnableUpdate when that manager exists.
 */
using UnityEngine;


namespace Garveto
{
    public class RenderBendComponent : BaseMonoBehaviour
    {
        private void Start()
        {
            RenderWorldMapManager renderWorldMapManager = RenderManager.WorldMapManager;
            if (renderWorldMapManager != null)
            {
                renderWorldMapManager.isEnableUpdate = false;
            }
        }

        private void Update()
        {
            RenderUtility.SetBendPivot(this.transform);
        }
    }

}
