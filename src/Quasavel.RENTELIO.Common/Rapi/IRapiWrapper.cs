/*
 * Declares setup and teardown calls and copying a local file to a remote device.
 */
namespace Quasavel.RENTELIO.Common.Rapi
{
    public interface IRapiWrapper
    {
        void InitializeRapi();
        void UninitializeRapi();
        void CopyFileToRemoteDevice(string pLocalFile, string pRemoteFile, bool pOverwrite);
    }
}
