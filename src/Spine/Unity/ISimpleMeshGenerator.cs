/*
 * Interface that builds a Unity Mesh from a skeleton at a settable scale and keeps the last mesh.
 */
namespace Spine.Unity {
    using UnityEngine;

    public interface ISimpleMeshGenerator {
        float Scale { set; }
        Mesh GenerateMesh (Skeleton skeleton);
        Mesh LastGeneratedMesh { get; }
    }
}
