/*
 * Contract for writing typed data to a path together with a version number and a file-type string,
 * reading it back through an out parameter, and querying a file's stored version or type.
 */
namespace Quasavel.RENTELIO.Common.FileIO
{
    /// <summary>
    /// Interface to the RSA File IO Helper.
    /// </summary>
    public interface IRSAFileIOHelper
    {
        #region Functions
        
        void WriteFile<T>(T pData, string pPath, int pVersion, string pFileType);
        void WriteFileNoOverride<T>(T pData, string pPath, int pVersion, string pFileType);
        void ReadFile<T>(string pPath, int pVersion, out T pData);

        int GetFileVersion(string pPath);
        string GetFileType(string pPath);

        #endregion
    }
}
