/*
 * Logs into a REST server with the configured account. It then uploads the Canonical texture as a
 * canonical asset, followed by the LOD texture as a Lod3 asset. Start gets the login token and
 * builds an authorized content client. It then calls Upload once rcc exists, because Upload
 * depends on that client.
 */
using UnityEngine;
using System.IO;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;

public class UploadTestLOD : MonoBehaviour
{
    public Texture2D Canonical, LOD;

    private RestApiEndpoint Server = new RestApiEndpoint("localhost:4000", "localhost", null, false, false);
    public string User = "testuser@example.com";
    public string Pass = "testuser";

    private RestContentCommunication rcc;

    public async void Start()
    {
        RestUserCommunication ruc = new RestUserCommunication(Server, new FrameworkNetworkRequestImplementation());
        var logRequest = new RestUserCommunication.LoginRequest();
        logRequest.email = User;
        logRequest.password = Pass;
        var tokenResult = await ruc.PostLocalAccountLoginAsync(logRequest);
        // Every later request goes through this endpoint, which carries the login token.
        var server = Server.WithAuthorization(tokenResult.token);

        rcc = new RestContentCommunication(server, new FrameworkNetworkRequestImplementation());
        Upload();
    }

    public async void Upload()
    {
        // Each texture is encoded to PNG and copied into a stream, so its length can be declared
        // in the request.
        MemoryStream ms1 = new MemoryStream();
        var bytes1 = Canonical.EncodeToPNG();
        ms1.Write(bytes1, 0, bytes1.Length);

        MemoryStream ms2 = new MemoryStream();
        var bytes2 = LOD.EncodeToPNG();
        ms2.Write(bytes2, 0, bytes2.Length);

        var requestCanonical = new RestContentCommunication.UploadObjectRequest
        {
            filename = Canonical.name,
            assetCategory = ObjectAssetCategoryEnum.Canonical,
            filelength = ms1.Length,
            category = UploadObjectInfoCategory.Asset,
            keyword1 = "Canonical Test Asset",
        };
        var result1 = await rcc.PostUploadObject(requestCanonical, ms1);

        var requestLod = new RestContentCommunication.UploadObjectRequest()
        {
            name = LOD.name,
            assetCategory = ObjectAssetCategoryEnum.Lod3,
            filelength = ms2.Length,
            category = UploadObjectInfoCategory.Asset,
            keyword1 = "LOD Test Asset",
        };
        // The result of the canonical upload is passed in together with the LOD request.
        var result2 = await rcc.PostUploadAsset(result1, requestLod, ms2);
    }
}
