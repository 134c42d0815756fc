/// <summary>
/// Abstract contract for an action: an enumerator-returning Init, Update, Execute, and a CheckEnded
/// completion test, each left to subclasses.
/// </summary>
public abstract class BaseGameAction
{
    public abstract void Update();
    public abstract System.Collections.IEnumerator Init();
    public abstract void Execute();
    public abstract bool CheckEnded();
}
