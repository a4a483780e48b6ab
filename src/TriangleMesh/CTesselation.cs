/*
 * Declares an empty mesh-generator interface and a class that implements it with no members.
 */
namespace LANNOLOR.TriangleMesh
{
    public interface IMeshGenerator
    {
    }

    public class CTesselation : IMeshGenerator
    {
    }
}
