/*
 * Copies the mesh and its projection to and from a keyword document, with one number line per node
 * (X Y Z Code) and one per triangle (three node indices).
 */
using LANNOLOR.Flooding.DataModule;
using LANNOLOR.Flooding.Interface;
using System.Linq;

namespace LANNOLOR.Flooding.MFCModelWrapper
{
    public class MeshEditWrapper : ModelFileWrapper, IMdfModelExporter
    {
        public void SetMdfData(MdfContainer mdfContainer)
        {
            var mesh = mdfContainer.MeshTopoData;
            Document.Set("projection", mdfContainer.MapProj);
            Document.SetNumbers("node", mesh.Nodes.Select(n => new[] { n.X, n.Y, n.Z, n.Code }));
            Document.SetNumbers("triangle", mesh.Triangles.Select(t => t.Select(v => (double)v)));
        }

        public void GetMdfData(MdfContainer mdfContainer)
        {
            var mesh = mdfContainer.MeshTopoData;
            mdfContainer.MapProj = Document.Get("projection");
            // Code is stored as a double and cast back to int, and both lists are replaced rather
            // than appended to.
            mesh.Nodes = Document.GetNumbers("node").Select(n => new MeshNode { X = n[0], Y = n[1], Z = n[2], Code = (int)n[3] }).ToList();
            mesh.Triangles = Document.GetNumbers("triangle").Select(t => t.Select(v => (int)v).ToArray()).ToList();
        }
    }
}
