using LANNOLOR.UndoRedoManager.Interface;

namespace LANNOLOR.UndoRedoManager.Interface
{
    public interface IUndoRedoManager
    {
        bool IsUndoRecordDisabled { get; }
        void BeginDisableUndoRecord();
        void EndDisableUndoRecord();
    }
}

namespace LANNOLOR.UndoRedoManager
{
    public class UndoRedoManager : IUndoRedoManager
    {
        private static UndoRedoManager _instance;
        private int _disableCount;

        public static UndoRedoManager Instance() => _instance ?? (_instance = new UndoRedoManager());

        /// <summary>
        /// Begin and End calls nest: recording is on again only when every Begin has its End.
        /// </summary>
        public bool IsUndoRecordDisabled => _disableCount > 0;

        public void BeginDisableUndoRecord() => _disableCount++;

        public void EndDisableUndoRecord() => _disableCount--;
    }
}
