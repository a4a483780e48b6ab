using LANNOLOR.Flooding.DataModule;

namespace LANNOLOR.Flooding.Interface.DataModule
{
    public interface IFloodingDataContainer
    {
        MdfContainer MdfContainer { get; }
        M21Container M21Container { get; }
        M21FMContainer M21FMContainer { get; }
        GridContainer GridContainer { get; }
        CouplingsContainer CouplingsContainer { get; }

        /// <summary>
        /// 0 no 2D model, 1 one grid, 2 one grid run as FST, 3 a grid with a fine grid, 4 a mesh.
        /// </summary>
        int Domain2DType { get; set; }

        void ValidateData();
    }
}
