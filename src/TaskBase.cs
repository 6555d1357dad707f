/// <summary>
/// Base for tasks whose subclasses start and update work and set _isCompleted, which IsComplete
/// reports.
/// </summary>
public abstract class TaskBase : ITask
{
    private protected bool _isCompleted;
    
    public abstract void StartTask();
    public abstract void UpdateTask();
    public virtual bool IsComplete() {
        return _isCompleted;
    }
}
