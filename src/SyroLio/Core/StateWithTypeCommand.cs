/*
 * Casts the first start argument to T and keeps it as Controller. On release, subclasses clean up
 * in OnReleaseResourcesWithModel before Controller is reset to default.
 */
namespace SyroLio.Core
{
	public abstract class StateWithTypeCommand<T> : StateCommand
	{
        protected StateWithTypeCommand() {  }

	    protected T Controller { get; private set; }
		
		protected override void OnStart(object[] args)
		{
			base.OnStart(args);
			this.Controller = (T)args[0];
		}
		
		sealed protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
			this.OnReleaseResourcesWithModel();		
			Controller = default(T);
		}
		
		protected virtual void OnReleaseResourcesWithModel(){}
	}
}
