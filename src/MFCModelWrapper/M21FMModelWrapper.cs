using LANNOLOR.Flooding.DataModule;
using LANNOLOR.Flooding.Interface;
using System.IO;
using System.Linq;

namespace LANNOLOR.Flooding.MFCModelWrapper
{
    public class M21FMModelWrapper : ModelFileWrapper, IM21FMModelExporter
    {
        /// <summary>
        /// Takes the mesh file as a path relative to the flooding folder, the projection and the
        /// boundary codes.
        /// </summary>
        public void SetM21FmData(M21FMContainer m21FmContainer, string floodingFolder, string mapProj)
        {
            // The flooding folder ends in a separator, so its directory name is the folder that the
            // files written into it land in.
            Document.Set("mesh_file", Path.GetRelativePath(Path.GetDirectoryName(floodingFolder), m21FmContainer.MeshFilePath));
            Document.Set("projection", mapProj);
            Document.SetNumbers("boundary", m21FmContainer.Boundaries.Select(b => new double[] { b.Code }));
        }

        /// <summary>
        /// Gives back the mesh file's full path and the boundaries by code. Their locations come from
        /// the mesh.
        /// </summary>
        public void GetM21FmData(M21FMContainer m21FmContainer)
        {
            m21FmContainer.MeshFilePath = Path.Combine(Path.GetDirectoryName(LoadedFilePath), Document.Get("mesh_file"));
            m21FmContainer.Boundaries.Clear();
            m21FmContainer.Boundaries.AddRange(Document.GetNumbers("boundary").Select(b => new Boundary { Code = (int)b[0] }));
        }
    }
}
