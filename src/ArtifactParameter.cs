/*
 * Holds an artifact id and looks up its master record again on every masterData read.
 */
using UnityEngine;

namespace Garveto {
	public class ArtifactParameter {
		public string artifactId {get;set;}

		public MstArtifactData.Param masterData {get{return SingletonMonoBehaviour<MasterDataManager>.instance.GetArtifactData( artifactId );}}

		public ArtifactParameter() {}
	}
}
