using Spine;

#if (UNITY_5 || UNITY_4_4_OR_NEWER)
#endif
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity {
    public struct SubmeshInstructions {
        public Skeleton skeleton;
        public int startSlot;
        public int endSlot;
        public Material material;
        public int triangleCount;
        public int vertexCount;
        public int firstVertexIndex;
    }
}
