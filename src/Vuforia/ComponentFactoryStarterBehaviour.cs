using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// Example Behaviour that uses <see cref="FactorySetter"/> to register
    /// an IBehaviourComponentFactory implementation to instantiate Vuforia
    /// components.  To set a different factory, update the
    /// <see cref="SetBehaviourComponentFactory"/> method with any
    /// <see cref="FactorySetter"/> attribute to set the desired Behaviour
    /// component factory.
    /// </summary>
    public class ComponentFactoryStarterBehaviour : MonoBehaviour
    {
        #region UNITY_METHODS

        /// <summary>
        /// Runs in Awake so the factory is registered before this object's Start.
        /// </summary>
        void Awake()
        {
            // Find all methods.
            var methods = GetType().GetMethods(BindingFlags.DeclaredOnly |
                BindingFlags.Instance | BindingFlags.NonPublic).ToList();

            // DeclaredOnly skips inherited methods, so only methods written in this class are
            // scanned, both private and public.
            methods.AddRange(GetType().GetMethods(BindingFlags.DeclaredOnly |
                BindingFlags.Instance | BindingFlags.Public));

            // Each method marked FactorySetter is bound to an Action, so it must take no
            // parameters and return void, or CreateDelegate throws.
            foreach (MethodInfo method in methods)
            {
                // Iterate through all attributes on method.
                IEnumerable<System.Attribute> attributes = method.GetCustomAttributes(true).Cast<System.Attribute>();
                foreach (System.Attribute attr in attributes)
                {
                    // Check if the method has attribute of type FactorySetter.
                    if (attr is FactorySetter)
                    {
                        // If method has attribute of type FactorySetter,
                        // invoke the method to register the factory.
                        System.Action setMethod = System.Delegate.CreateDelegate(
                            typeof(System.Action), this, method) as System.Action;

                        if (setMethod != null)
                        {
                            setMethod.Invoke();
                        }
                    }
                }
            }
        }

        #endregion // UNITY_METHODS

        #region PRIVATE_METHODS

        /// <summary>
        /// The attribute is what makes Awake find and call this method. It replaces the global
        /// BehaviourComponentFactory instance.
        /// </summary>
        [FactorySetter]
        private void SetBehaviourComponentFactory()
        {
            Debug.Log("Setting BehaviourComponentFactory");
            BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
        }

        #endregion // PRIVATE_METHODS
    }
} // namespace Vuforia
