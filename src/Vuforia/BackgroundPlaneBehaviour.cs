/*
 * Declares an empty subclass of BackgroundPlaneAbstractBehaviour, inheriting all its behaviour.
 */
namespace Vuforia
{
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {
    }
}
