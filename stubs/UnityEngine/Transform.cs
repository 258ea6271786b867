// Stand-in for the Unity engine's Transform and RectTransform: a local pose under an optional parent,
// with world values worked out through the parent chain. Euler angles set through localEulerAngles
// read back as set (in 0..360), as the engine keeps them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Vector3? eulerHint;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent ? newParent.lossyScale : Vector3.one;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                Engine.ActivationChanged(gameObject, !wasActive);
            }
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 localPosition
        {
            get => localPos;
            set => localPos = value;
        }

        public Vector3 position
        {
            get => parentTransform ? parentTransform.TransformPoint(localPos) : localPos;
            set => localPos = parentTransform ? parentTransform.InverseTransformPoint(value) : value;
        }

        public Quaternion localRotation
        {
            get => localRot;
            set
            {
                localRot = value.Normalized();
                eulerHint = null;
            }
        }

        public Quaternion rotation
        {
            get => parentTransform ? parentTransform.rotation * localRot : localRot;
            set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value.Normalized() : value;
        }

        public Vector3 localEulerAngles
        {
            get => eulerHint ?? localRot.eulerAngles;
            set
            {
                localRot = Quaternion.Euler(value);
                eulerHint = new Vector3(Mathf.Repeat360(value.x), Mathf.Repeat360(value.y), Mathf.Repeat360(value.z));
            }
        }

        public Vector3 eulerAngles
        {
            get => parentTransform ? rotation.eulerAngles : localEulerAngles;
            set
            {
                if (parentTransform)
                {
                    rotation = Quaternion.Euler(value);
                }
                else
                {
                    localEulerAngles = value;
                }
            }
        }

        public Vector3 localScale
        {
            get => localScl;
            set => localScl = value;
        }

        public Vector3 lossyScale => parentTransform ? Vector3.Scale(parentTransform.lossyScale, localScl) : localScl;

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children are matched here, by their whole name. Unity's Find also takes a
        /// slash-separated path to reach deeper descendants.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);

        internal void CopyPose(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
            eulerHint = from.eulerHint;
        }
    }

    /// <summary>
    /// Empty in this stub, while Unity's RectTransform adds anchors, pivot, sizeDelta and its other
    /// rect layout members.
    /// </summary>
    public class RectTransform : Transform { }
}
