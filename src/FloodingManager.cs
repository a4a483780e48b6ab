/*
 * Loads and saves a flooding model as a set of files in a folder derived from the project file
 * path. Setting ProjectFilePath produces that folder and the base name for every file, and both
 * LoadFloodingData and SaveFloodingData return early while either is unset, so the path must be
 * set first. Loading reads the mesh, then the coupling file, whose flow-model extension picks
 * which model file is read and what Domain2DType becomes. Saving deletes the existing files and
 * rewrites those that match Domain2DType, writing the coupling file last because it points at the
 * model file just written. Undo recording is suspended around both operations.
 */
using LANNOLOR.Flooding.DataModule;
using LANNOLOR.Flooding.Interface;
using LANNOLOR.Flooding.Interface.DataModule;
using LANNOLOR.Flooding.MFCModelWrapper;
using LANNOLOR.Mesh.EditingModule;
using LANNOLOR.TriangleMesh;
using LANNOLOR.UndoRedoManager;
using LANNOLOR.UndoRedoManager.Interface;
using System.IO;

namespace LANNOLOR.Flooding.Manager
{
    /// <summary>
    /// Owns the project path state and lazily built exporters; one instance is used for both
    /// loading and saving.
    /// </summary>
    public class FloodingManager : IFloodingManager
    {
        #region Private Fields

        /// <summary>
        /// Ends with a backslash so file names are appended directly, e.g. folder plus "Site" plus
        /// ".mdf".
        /// </summary>
        private string _floodingFolder;
        private string _projectFilePath;
        private string _projectFileName;
        private string _projectFileExt;
        private IMeshGenerator _meshGenerator;

        private IM21ModelExporter _m21Exporter;
        private IM21FMModelExporter _m21FmExporter;
        private ICouplingModelExporter _couplingExporter;
        private IMdfModelExporter _mdfModelExporter;
        private IMeshEditingManager _meshEditingManager;
        #endregion

        #region Public Properties

        public string ProjectFilePath
        {
            get { return _projectFilePath; }
            // For "C:\Proj\Site.amp" this gives name "Site", extension ".amp" and folder
            // "C:\Proj\Site_Flooding\". A null or empty value clears all four fields, which makes
            // load and save no-ops.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _projectFilePath = null;
                    _projectFileName = null;
                    _projectFileExt = null;
                    _floodingFolder = null;
                    return;
                }
                
                _projectFilePath = value;
                var projectFolder = Path.GetDirectoryName(value);
                _projectFileName = Path.GetFileNameWithoutExtension(value);
                _projectFileExt = Path.GetExtension(value);
                // The separator is a hard-coded backslash rather than Path.Combine.
                _floodingFolder = projectFolder + "\\" + _projectFileName + "_Flooding\\";               
            }
        }

        public string FloodingFolder
        {
            get { return _floodingFolder; }
        }

        public IUndoRedoManager UndoManager
        {
            // Returns a shared instance, so the disable calls below affect undo recording
            // globally, not just this manager.
            get { return UndoRedoManager.UndoRedoManager.Instance(); }
        }

        /// <summary>
        /// Each exporter is created on first access and then reused, so a later load or save works
        /// on the same instance as earlier ones.
        /// </summary>
        public IMeshGenerator MeshGenerator => _meshGenerator ?? (_meshGenerator = new CTesselation());

        public IMeshEditingManager MeshEditingManager =>
            _meshEditingManager ?? (_meshEditingManager = new MeshEditingManager());

        public IM21ModelExporter M21ModelExporter => _m21Exporter ?? (_m21Exporter = new M21ModelWrapper());

        public IM21FMModelExporter M21FmModelExporter =>
            _m21FmExporter ?? (_m21FmExporter = new M21FMModelWrapper());

        public ICouplingModelExporter CouplingModelExporter =>
            _couplingExporter ?? (_couplingExporter = new CouplingModelWrapper());

        public IMdfModelExporter MdfModelExporter =>
            _mdfModelExporter ?? (_mdfModelExporter = new MeshEditWrapper());

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when no project path is set; otherwise it returns a container filled from
        /// whichever files exist, and missing files simply leave parts empty.
        /// </summary>
        public IFloodingDataContainer LoadFloodingData()
        {
            if (string.IsNullOrEmpty(_floodingFolder) || string.IsNullOrEmpty(_projectFileName))
                return null;

            // Paired with EndDisableUndoRecord in the finally block so recording resumes even if a
            // load throws.
            UndoManager.BeginDisableUndoRecord();

            var dataContainer = new FloodingDataContainer();
            try
            {
                //MDF Mesh
                var mdfFilePath = _floodingFolder + _projectFileName + ".mdf";
                // The mesh is read first because the .m21fm branch below needs
                // MdfContainer.MeshTopoData to place boundaries.
                if (File.Exists(mdfFilePath))
                {
                    MdfModelExporter.LoadFile(mdfFilePath);
                    MdfModelExporter.GetMdfData(dataContainer.MdfContainer);
                }

                //Model Container
                var couplingFilePath = _floodingFolder + _projectFileName + ".couple";
                if (File.Exists(couplingFilePath))
                {
                    CouplingModelExporter.LoadFile(couplingFilePath);
                    var m21FlowModelFilePath = CouplingModelExporter.GetM21FlowmodelFilename();

                    // Only the extension of the name stored in the coupling file is used; the file
                    // actually read is the project-named file in the flooding folder. The
                    // comparison is case-sensitive, and an unmatched extension leaves Domain2DType
                    // as the container set it.
                    switch (Path.GetExtension(m21FlowModelFilePath))
                    {
                        case ".m21":
                            {
                                var structM21Path = _floodingFolder + _projectFileName + ".m21";
                                if (File.Exists(structM21Path))
                                {
                                    M21ModelExporter.LoadFile(structM21Path);
                                    M21ModelExporter.GetM21ModelData(dataContainer.M21Container, dataContainer.GridContainer);
                                }

                                // A fine grid path read from the model means nested grids (3);
                                // otherwise a single grid (1).
                                dataContainer.Domain2DType = string.IsNullOrEmpty(dataContainer.M21Container.FineGridFilePath) ? 1 : 3;
                            }
                            break;

                        case ".m21fst":
                            {
                                var fstM21Path = _floodingFolder + _projectFileName + ".m21fst";
                                if (File.Exists(fstM21Path))
                                {
                                    M21ModelExporter.LoadFile(fstM21Path);
                                    M21ModelExporter.GetM21ModelData(dataContainer.M21Container, dataContainer.GridContainer);
                                }

                                // The type is set to 2 even when the .m21fst file is missing, so
                                // the type follows the coupling file.
                                dataContainer.Domain2DType = 2;
                            }
                            break;

                        case ".m21fm":
                            {
                                var srfM21Path = _floodingFolder + _projectFileName + ".m21fm";
                                if (File.Exists(srfM21Path))
                                {
                                    M21FmModelExporter.LoadFile(srfM21Path);
                                    M21FmModelExporter.GetM21FmData(dataContainer.M21FMContainer);                               
                                    // Boundary locations are resolved against the mesh loaded from
                                    // the .mdf file earlier in this call.
                                    dataContainer.M21FMContainer.Boundaries.UpdateBndLocations(dataContainer.MdfContainer.MeshTopoData);
                                }

                                dataContainer.Domain2DType = 4;
                            }
                            break;
                    }
                }
            }
            finally
            {
                UndoManager.EndDisableUndoRecord();
            }
            // Runs only after a load without exceptions, and after undo recording has been
            // restored.
            dataContainer.ValidateData();

            return dataContainer;
        }
        
        /// <summary>
        /// Does nothing for a null container or unset path. Each file type is deleted first and
        /// written again only if the container's state calls for it, so files from a previous
        /// domain type do not remain.
        /// </summary>
        public void SaveFloodingData(IFloodingDataContainer dataContainer)
        {          
            if (dataContainer == null || string.IsNullOrEmpty(_floodingFolder) || string.IsNullOrEmpty(_projectFileName))
                return;

            // CreateDirectory also builds any missing parent folders.
            if (!Directory.Exists(_floodingFolder))
            {
                Directory.CreateDirectory(_floodingFolder);
            }

            //Disable Undo as we dont really need tracking changes during saving.
            UndoManager.BeginDisableUndoRecord();

            try
            {
                //Grid Container
                if (File.Exists(dataContainer.M21Container.GridFilePath))
                {
                    File.Delete(dataContainer.M21Container.GridFilePath);
                }
                if (File.Exists(dataContainer.M21Container.FineGridFilePath))
                {
                    File.Delete(dataContainer.M21Container.FineGridFilePath);
                }

                // Grid bathymetry is written for every type except 4, and only when there is grid
                // data.
                if (dataContainer.GridContainer != null && dataContainer.Domain2DType != 4 && !dataContainer.GridContainer.GridTopoData.IsEmpty)
                {
                    if (string.IsNullOrEmpty(dataContainer.M21Container.GridFilePath))
                    {
                        //set automatic name for new file
                        var gridFilePath = _floodingFolder + _projectFileName + ".dfs2";
                        dataContainer.M21Container.GridFilePath = gridFilePath;
                    }

                    var gridDef = dataContainer.GridContainer.GridDefinition;
                    var gridBathy = dataContainer.GridContainer.GridTopoData.BathymetryValues;
                    var maxBathy = dataContainer.GridContainer.GridTopoData.BathyMaxValue;

                    // For nested grids the coarse values are derived from the same bathymetry
                    // using the grid's coarse-to-fine spacing ratio, and both files are written.
                    if (dataContainer.Domain2DType == 3)
                    {
                        if (string.IsNullOrEmpty(dataContainer.M21Container.FineGridFilePath))
                        {
                            //set automatic name for new file
                            var fineGridFilePath = _floodingFolder + _projectFileName + "_Fine.dfs2";
                            dataContainer.M21Container.FineGridFilePath = fineGridFilePath;
                        }
                        var coarseGridBathy = dataContainer.GridContainer.GridTopoData.GetCoraseBathymetryValues(gridDef.CoarseFineCellSpacingRatio);
                        var fineGridBathy = dataContainer.GridContainer.GridTopoData.BathymetryValues;

                        // Land values are applied to the arrays before CreateM21Bathymetry, so
                        // they are included in the written files.
                        gridDef.SetLandValues(dataContainer.M21Container.Boundaries, coarseGridBathy, maxBathy, fineGridBathy);
                        gridDef.CreateM21Bathymetry(dataContainer.M21Container.GridFilePath, coarseGridBathy, dataContainer.M21Container.FineGridFilePath, fineGridBathy);
                    }
                    else
                    {
                        gridDef.SetLandValues(dataContainer.M21Container.Boundaries, gridBathy, maxBathy, null);
                        gridDef.CreateM21Bathymetry(dataContainer.M21Container.GridFilePath, gridBathy, null, null);
                    }
                }

                //Mdf and Mesh Container
                var mdfFilePath = _floodingFolder + _projectFileName + ".mdf";
                // The .mdf and mesh files are always removed, and they are recreated only for type
                // 4 with a non-empty mesh.
                if (File.Exists(mdfFilePath))
                {
                    File.Delete(mdfFilePath);
                }
                if (dataContainer.M21FMContainer != null && File.Exists(dataContainer.M21FMContainer.MeshFilePath))
                {
                    File.Delete(dataContainer.M21FMContainer.MeshFilePath);
                }

                if (dataContainer.MdfContainer != null && dataContainer.Domain2DType == 4 && !dataContainer.MdfContainer.MeshTopoData.IsEmpty)
                {
                    // Update 2DFM mesh data before exporting.
                    dataContainer.M21FMContainer.Boundaries.SetBoundaryCodeToMesh(dataContainer.MdfContainer.MeshTopoData);

                    MdfModelExporter.SetMdfData(dataContainer.MdfContainer);
                    MdfModelExporter.SaveFile(mdfFilePath);

                    if (dataContainer.M21FMContainer != null)
                    {
                        //set automatic name for new file
                        if (string.IsNullOrEmpty(dataContainer.M21FMContainer.MeshFilePath))
                        {
                            // Reuses the .mdf path with a new extension, e.g. "...\Site.mdf"
                            // becomes "...\Site.mesh".
                            var meshFilePath = Path.ChangeExtension(mdfFilePath, ".mesh");
                            dataContainer.M21FMContainer.MeshFilePath = meshFilePath;
                        }

                        dataContainer.MdfContainer.MeshTopoData.ExportToMesh(dataContainer.M21FMContainer.MeshFilePath, dataContainer.MdfContainer.MapProj, 1);
                    }
                }

                //Model Container
                var m21FilePath = _floodingFolder + _projectFileName + ".m21";
                var fstM21FilePath = _floodingFolder + _projectFileName + ".m21fst";
                // Both grid model files are deleted so at most one of them exists after the save.
                if (File.Exists(m21FilePath))
                {
                    File.Delete(m21FilePath);
                }
                if (File.Exists(fstM21FilePath))
                {
                    File.Delete(fstM21FilePath);
                }

                if (dataContainer.M21Container != null && dataContainer.Domain2DType != 4)
                {
                    // Type 1 writes .m21 without FST, type 2 writes .m21fst with IsFST set, and
                    // type 3 writes .m21 passing true to match the fine grid written above. Other
                    // values write nothing.
                    switch (dataContainer.Domain2DType)
                    {
                        case 1:
                        {
                            M21ModelExporter.IsFST = false;
                            M21ModelExporter.SetM21ModelData(dataContainer.M21Container, dataContainer.GridContainer.GridDefinition, false);
                            M21ModelExporter.SaveFile(m21FilePath);
                        }
                            break;

                        case 2:
                        {
                            M21ModelExporter.IsFST = true;
                            M21ModelExporter.SetM21ModelData(dataContainer.M21Container, dataContainer.GridContainer.GridDefinition, false);
                            M21ModelExporter.SaveFile(fstM21FilePath);
                        }
                            break;

                        case 3:
                        {
                            M21ModelExporter.IsFST = false;
                            M21ModelExporter.SetM21ModelData(dataContainer.M21Container, dataContainer.GridContainer.GridDefinition, true);
                            M21ModelExporter.SaveFile(m21FilePath);
                        }
                            break;                
                    }
                }

                var srfFilePath = _floodingFolder + _projectFileName + ".m21fm";
                if (File.Exists(srfFilePath))
                {
                    File.Delete(srfFilePath);
                }

                if (dataContainer.M21FMContainer != null && dataContainer.Domain2DType == 4)
                {
                    // The flooding folder and the mesh's map projection are passed with the data;
                    // MdfContainer is dereferenced here without a check.
                    M21FmModelExporter.SetM21FmData(dataContainer.M21FMContainer, _floodingFolder, dataContainer.MdfContainer.MapProj);
                    M21FmModelExporter.SaveFile(srfFilePath);
                }

                var couple = _floodingFolder + _projectFileName + ".couple";
                if (File.Exists(couple))
                {
                    File.Delete(couple);
                }

                // The coupling file is rebuilt for any type other than 0.
                if (dataContainer.CouplingsContainer != null && dataContainer.Domain2DType != 0)
                {
                    // Case-sensitive match on the project extension, so only ".amp" adds the 1D
                    // model file and the project-named .m1dx file.
                    if (_projectFileExt == ".amp")
                    {
                        // 1D model is MIKE URBAN
                        CouplingModelExporter.SetMUFilename(_projectFilePath);
                        CouplingModelExporter.SetMUrbanMEXFilename(_floodingFolder + _projectFileName + ".m1dx");
                    }

                    // The model file recorded in the coupling file is chosen by type, and only if
                    // that file exists after this save.
                    if  ((dataContainer.Domain2DType == 1 || dataContainer.Domain2DType == 3)  && File.Exists(m21FilePath))
                    {
                        CouplingModelExporter.SetM21FlowmodelFilename(m21FilePath);
                    }
                    else if(dataContainer.Domain2DType == 2 && File.Exists(fstM21FilePath))
                    {
                        CouplingModelExporter.SetM21FlowmodelFilename(fstM21FilePath);
                    }
                    else if(dataContainer.Domain2DType == 4 && File.Exists(srfFilePath))
                    {
                        CouplingModelExporter.SetM21FlowmodelFilename(srfFilePath);
                    }

                    // Every model file was deleted earlier in this call, so one that exists now
                    // was freshly written. If none was written, no coupling file is saved and the
                    // old one stays deleted.
                    if ((File.Exists(m21FilePath) || File.Exists(fstM21FilePath) || File.Exists(srfFilePath)))
                    {
                         CouplingModelExporter.SaveFile(couple);
                    }
                }
            }
            finally
            {
                // Restores undo recording even when a write throws, leaving any files deleted
                // before the failure removed.
                UndoManager.EndDisableUndoRecord();
            }
        }
        
        #endregion
    }
}
