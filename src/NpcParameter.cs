/*
 * Holds an NPC's placement, script and lost-state settings on top of CharacterParameter; master
 * data is fetched on demand and key presents are gated by scenario progress.
 */
using System.Collections.Generic;

namespace Garveto
{
    public class NpcParameter : CharacterParameter
    {
        public string placementId { get; set; }
        public int lostProgress { get; set; }
        public string keyPresentId { get; set; }
        public string lostTextId { get; set; }
        public string[] lostFlag { get; set; }
        public ExcelDefine.AccessType accessType { get; set; }
        public string scriptFileName { get; set; }
        public string scriptArgument { get; set; }
        public bool disableEventStartFloorSnap { get; set; }
        /// <summary>
        /// Looked up on every access using the inherited characterId; nothing is cached.
        /// </summary>
        public MstNpcData.Param masterData => SingletonMonoBehaviour<MasterDataManager>.instance.GetNpcData(characterId);

        public List<MstPresentData.Param> GetKeyPresentList()
        {
            if (!keyPresentId.IsNullOrEmpty())
            {
                // A positive lostProgress above saved progress withholds the list: lostProgress 5
                // with progress 3 returns null, with progress 5 returns it; zero skips this check.
                if (lostProgress > 0 && lostProgress > SingletonMonoBehaviour<SaveDataManager>.instance.scenarioProgress)
                {
                    return null;
                }

                return SingletonMonoBehaviour<MasterDataManager>.instance.GetPresentData(keyPresentId);
            }

            return null;
        }

        public override Category GetCategory()
        {
            return Category.Npc;
        }
    }
}
