namespace PELMEVEL.Common
{
    /// <summary>
    /// A state of a StateMachine: entered, updated while current, then exited.
    /// </summary>
    public interface AState
    {
        void Enter();
        void Exit();
        void DoUpdate(float deltaTime);
    }
}
