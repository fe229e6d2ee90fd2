/*
 * Stores a gimmick id and resolves its master record on each masterData read.
 */
namespace Garveto {
	public class GimmickParameter {
		public string gimmickId{get;set;}

		public MstGimmickData.Param masterData{get{return SingletonMonoBehaviour<MasterDataManager>.instance.GetGimmickData( gimmickId );}}
	
		public GimmickParameter() {}
	}
}
