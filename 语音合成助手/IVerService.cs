/*
 * Declares the WCF service contract the startup check calls over net.tcp: a version lookup by MAC
 * address and four ways to fetch a named file.
 */
using System.IO;
using System.ServiceModel;
using updateData;

namespace 语音合成助手
{
    [ServiceContract]
    public interface IVerService
    {
        [OperationContract]
        VerModel GetVerModel(string mac);

        [OperationContract]
        byte[] GetDLLS(string dll);

        [OperationContract]
        Stream GetDLLSByStream(string dll);

        [OperationContract]
        string GetDLLSByString(string dll);

        [OperationContract]
        FileResult GetDLLSByModel(string dll);
    }
}
