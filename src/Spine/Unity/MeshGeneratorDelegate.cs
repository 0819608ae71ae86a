/*
 * Mesh callback; the struct is copied, but its arrays stay shared.
 */
namespace Spine.Unity
{
	public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);
}
