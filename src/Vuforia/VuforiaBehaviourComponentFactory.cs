using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// The factory ComponentFactoryStarterBehaviour registers: image targets get the project's
    /// ImageTargetBehaviour.
    /// </summary>
    public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
    {
        public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
        {
            return gameObject.AddComponent<ImageTargetBehaviour>();
        }
    }
}
