public interface ITask
{
    void StartTask();

    void UpdateTask();

    bool IsComplete();
}
