/*
 * Abstract state with empty lifecycle hooks. Run returns true, Uninitialize returns null and
 * GetState returns -1 by default.
 */
namespace Garveto
{
	public abstract class BaseState
	{
		public virtual void Initialize() { }

		public virtual bool Run()
		{
			return true;
		}

		public virtual BaseState Uninitialize() { return null; }

		public virtual void OnDeactivate(int nextState) { }

		public virtual void OnActivate(int prevState) { }

		public virtual int GetState() { return -1; }
	}
}
