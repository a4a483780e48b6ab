/*
 * Declares the four exporters that move model data between the in-memory containers and model
 * files. Each has the same LoadFile and SaveFile pair. The Set methods copy container data into
 * the loaded document and the Get methods copy it back, so a Get reads what the last LoadFile
 * brought in.
 */
using LANNOLOR.Flooding.DataModule;

namespace LANNOLOR.Flooding.Interface
{
    public interface IM21ModelExporter
    {
        bool IsFST { get; set; }
        void LoadFile(string filePath);
        void SaveFile(string filePath);
        /// <summary>
        /// useFineGrid decides whether the fine grid file and the ratio are stored.
        /// </summary>
        void SetM21ModelData(M21Container m21Container, GridDefinition gridDefinition, bool useFineGrid);
        void GetM21ModelData(M21Container m21Container, GridContainer gridContainer);
    }

    public interface IM21FMModelExporter
    {
        void LoadFile(string filePath);
        void SaveFile(string filePath);
        void SetM21FmData(M21FMContainer m21FmContainer, string floodingFolder, string mapProj);
        void GetM21FmData(M21FMContainer m21FmContainer);
    }

    public interface ICouplingModelExporter
    {
        void LoadFile(string filePath);
        void SaveFile(string filePath);
        void SetMUFilename(string filePath);
        void SetMUrbanMEXFilename(string filePath);
        void SetM21FlowmodelFilename(string filePath);
        string GetM21FlowmodelFilename();
    }

    public interface IMdfModelExporter
    {
        void LoadFile(string filePath);
        void SaveFile(string filePath);
        void SetMdfData(MdfContainer mdfContainer);
        void GetMdfData(MdfContainer mdfContainer);
    }
}
