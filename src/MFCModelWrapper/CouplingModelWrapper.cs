/*
 * Sets and reads the file names a coupling document points to, each under its own keyword in the
 * inherited document. Set replaces any earlier lines of that keyword, and Get returns the first
 * one's value.
 */
using LANNOLOR.Flooding.Interface;

namespace LANNOLOR.Flooding.MFCModelWrapper
{
    public class CouplingModelWrapper : ModelFileWrapper, ICouplingModelExporter
    {
        public void SetMUFilename(string filePath)
        {
            Document.Set("mu_file", filePath);
        }

        public void SetMUrbanMEXFilename(string filePath)
        {
            Document.Set("mex_file", filePath);
        }

        public void SetM21FlowmodelFilename(string filePath)
        {
            Document.Set("flow_model", filePath);
        }

        public string GetM21FlowmodelFilename()
        {
            return Document.Get("flow_model");
        }
    }
}
