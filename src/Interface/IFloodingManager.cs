/*
 * Declares the manager that saves and loads a whole flood model for the project at
 * ProjectFilePath, with FloodingFolder taken from that path. It exposes the undo manager, the mesh
 * tools and the four model-file exporters.
 */
using LANNOLOR.Flooding.Interface.DataModule;
using LANNOLOR.Mesh.EditingModule;
using LANNOLOR.TriangleMesh;
using LANNOLOR.UndoRedoManager.Interface;

namespace LANNOLOR.Flooding.Interface
{
    public interface IFloodingManager
    {
        string ProjectFilePath { get; set; }
        string FloodingFolder { get; }
        IUndoRedoManager UndoManager { get; }
        IMeshGenerator MeshGenerator { get; }
        IMeshEditingManager MeshEditingManager { get; }
        IM21ModelExporter M21ModelExporter { get; }
        IM21FMModelExporter M21FmModelExporter { get; }
        ICouplingModelExporter CouplingModelExporter { get; }
        IMdfModelExporter MdfModelExporter { get; }

        IFloodingDataContainer LoadFloodingData();
        void SaveFloodingData(IFloodingDataContainer dataContainer);
    }
}
