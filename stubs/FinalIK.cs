// Stand-in for Final IK (RootMotion.FinalIK): no IK solver is rebuilt. The components keep what the
// scripts hand them: the interaction started for each effector, and the right hand's target and
// weight.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    public enum FullBodyBipedEffector { LeftHand }

    public class InteractionObject : MonoBehaviour { }

    public class InteractionSystem : MonoBehaviour
    {
        readonly Dictionary<FullBodyBipedEffector, InteractionObject> interactions = new Dictionary<FullBodyBipedEffector, InteractionObject>();

        public bool StartInteraction(FullBodyBipedEffector effector, InteractionObject interactionObject, bool interrupt)
        {
            interactions[effector] = interactionObject;
            return true;
        }

        public InteractionObject GetInteractionObject(FullBodyBipedEffector effector) =>
            interactions.TryGetValue(effector, out InteractionObject o) ? o : null;
    }

    public class IKSolverLimb
    {
        public Transform target;
        public float IKPositionWeight;
    }

    public class BipedIKSolvers
    {
        public IKSolverLimb rightHand = new IKSolverLimb();
    }

    public class BipedIK : MonoBehaviour
    {
        public BipedIKSolvers solvers = new BipedIKSolvers();
    }
}
