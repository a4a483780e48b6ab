using KeywordFiles;

namespace LANNOLOR.Flooding.MFCModelWrapper
{
    /// <summary>
    /// Keeps the document that it last loaded or was given, so what a later Set does not change
    /// stays in the file that it saves.
    /// </summary>
    public abstract class ModelFileWrapper
    {
        protected readonly KeywordFile Document = new KeywordFile();

        protected string LoadedFilePath { get; private set; }

        public void LoadFile(string filePath)
        {
            Document.Load(filePath);
            LoadedFilePath = filePath;
        }

        public void SaveFile(string filePath)
        {
            Document.Save(filePath);
        }
    }
}
