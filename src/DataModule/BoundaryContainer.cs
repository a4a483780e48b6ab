using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Flooding.DataModule
{
    /// <summary>
    /// On a grid, Locations are cell indices (row * columns + column) of the coarse grid. On a
    /// mesh they are node indices, and Code is the code that marks those nodes.
    /// </summary>
    public class Boundary
    {
        public int Code { get; set; }
        public List<int> Locations { get; set; } = new List<int>();
    }

    public class BoundaryContainer : List<Boundary>
    {
        public void SetBoundaryCodeToMesh(MeshTopoData mesh)
        {
            foreach (var boundary in this)
            {
                foreach (var node in boundary.Locations)
                {
                    mesh.Nodes[node].Code = boundary.Code;
                }
            }
        }

        public void UpdateBndLocations(MeshTopoData mesh)
        {
            foreach (var boundary in this)
            {
                boundary.Locations = Enumerable.Range(0, mesh.Nodes.Count).Where(i => mesh.Nodes[i].Code == boundary.Code).ToList();
            }
        }
    }
}
