/*
 * Base character record with an id and an index. isInvalid follows characterId.IsNullOrEmpty(),
 * and GetCategory returns Invalid unless a subclass overrides it, as EnemyParameter does.
 */
namespace Garveto {
	public class CharacterParameter {

		public enum Category {
			Invalid = 0 ,
			Npc ,
			Enemy ,
			Player ,
			Machinery ,
		}

		public string characterId {get;set;}
		public int characterIndex {get;set;}

		public bool isInvalid{get{return characterId.IsNullOrEmpty();}}

		public CharacterParameter() { }

		public virtual CharacterParameter.Category GetCategory() {return CharacterParameter.Category.Invalid;}
	}
}
