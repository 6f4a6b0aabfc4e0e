/// <summary>
/// Base action step whose Run reports completion through finifed; Init clears mIsInit and sets
/// mIsDelete.
/// </summary>
public class ActionProcess
{
    protected bool mIsInit;
    public bool mIsDelete{ get; private set; }

    public void Init(bool isDelete = false)
    {
        mIsInit = false;
        mIsDelete = isDelete;      
    }

    public virtual void Run(ref bool finifed)
    {

    }
}
