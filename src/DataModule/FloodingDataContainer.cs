/*
 * Holds every part of one flood model in memory: the mesh and its projection, the grid-model and
 * mesh-model files with their boundaries, the grid definition and bathymetry, and an empty
 * couplings part. Each part is created along with the container and exposed read-only, so callers
 * fill the parts in place and do not replace them. Only Domain2DType is set directly.
 */
using LANNOLOR.Flooding.Interface.DataModule;

namespace LANNOLOR.Flooding.DataModule
{
    public class FloodingDataContainer : IFloodingDataContainer
    {
        public MdfContainer MdfContainer { get; } = new MdfContainer();
        public M21Container M21Container { get; } = new M21Container();
        public M21FMContainer M21FMContainer { get; } = new M21FMContainer();
        public GridContainer GridContainer { get; } = new GridContainer();
        public CouplingsContainer CouplingsContainer { get; } = new CouplingsContainer();
        public int Domain2DType { get; set; }

        /// <summary>
        /// Drops every boundary, of the grid model and of the mesh model, that has no location.
        /// </summary>
        public void ValidateData()
        {
            // RemoveAll works on the container itself, since BoundaryContainer is a List of
            // Boundary. For example, the boundaries Code 2 at nodes 0 and 1 and Code 3 at none
            // leave only Code 2.
            M21Container.Boundaries.RemoveAll(b => b.Locations.Count == 0);
            M21FMContainer.Boundaries.RemoveAll(b => b.Locations.Count == 0);
        }
    }

    public class CouplingsContainer
    {
    }

    public class M21Container
    {
        public string GridFilePath { get; set; }
        public string FineGridFilePath { get; set; }
        public BoundaryContainer Boundaries { get; } = new BoundaryContainer();
    }

    public class M21FMContainer
    {
        public string MeshFilePath { get; set; }
        public BoundaryContainer Boundaries { get; } = new BoundaryContainer();
    }

    public class MdfContainer
    {
        public MeshTopoData MeshTopoData { get; } = new MeshTopoData();
        public string MapProj { get; set; }
    }

    public class GridContainer
    {
        public GridDefinition GridDefinition { get; } = new GridDefinition();
        public GridTopoData GridTopoData { get; } = new GridTopoData();
    }
}
