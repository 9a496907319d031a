/*
 * Interface that fills a given Mesh from one set of submesh instructions.
 */
namespace Spine.Unity
{
    using UnityEngine;

    public interface ISingleSubmeshGenerator
    {
        void FillMesh(SubmeshInstructions instructions, Mesh meshToFill);
    }
}
