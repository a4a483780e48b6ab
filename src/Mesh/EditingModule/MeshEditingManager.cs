/*
 * Declares an empty mesh-editing interface and a class that implements it with no members.
 */
namespace LANNOLOR.Mesh.EditingModule
{
    public interface IMeshEditingManager
    {
    }

    public class MeshEditingManager : IMeshEditingManager
    {
    }
}
