/*
 * Two-step interface: build instructions from a skeleton, then turn those instructions into a
 * submeshed mesh; it also exposes a list of separator slots.
 */
namespace Spine.Unity {
    using System.Collections.Generic;

    using UnityEngine;

    public interface ISubmeshedMeshGenerator {
        SubmeshedMeshInstructions GenerateInstructions (Skeleton skeleton);
        SubmeshedMesh GenerateMesh (SubmeshedMeshInstructions wholeMeshInstruction);
        List<Slot> Separators { get; }
    }
}
