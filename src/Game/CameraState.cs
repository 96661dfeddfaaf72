/*
 * Base for the camera states: it keeps the controller they act on and supplies empty Enter,
 * DoUpdate and Exit hooks, which both subclasses override while calling the base first.
 */
using PELMEVEL.Common;
using System;

namespace PELMEVEL.Game
{
    public class CameraState : AState, IDisposable
    {
        protected CameraController camController;

        public CameraState(CameraController camController)
        {
            this.camController = camController;
        }

        public virtual void Dispose()
        {
            camController = null;
        }

        public virtual void DoUpdate(float deltaTime)
        {

        }

        public virtual void Enter()
        {

        }

        public virtual void Exit()
        {

        }
    }
}
