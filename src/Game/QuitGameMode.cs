using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class QuitGameMode : AGameMode
    {
        public QuitGameMode(MonoBehaviour monoObj) : base(monoObj)
        {

        }

        public override void DoUpdate(float deltaTime)
        {

        }

        public override void Enter()
        {
            // Entering this mode quits the application; in the editor the call has no effect.
            Application.Quit();
        }

        public override void Exit()
        {
            Dispose();
        }
    }
}
