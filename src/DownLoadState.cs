/// <summary>
/// Progress states for resource updating, numbered along the flow: reading, downloading and
/// comparing MD5 lists, then downloading, decompressing and writing files, writing MD5 lists,
/// loading assets and Finished, with success and failure variants.
/// </summary>
public enum DownLoadState
{
    None = 0,
    ReadMD5Files = 1,
    StartDownLoadMD5Files = 2,
    DownLoadMD5FilesSucess = 3,
    DownLoadMD5FilesFailure = 4,
    CompareMD5Files = 5,
    NoDownLoadTask = 6,
    StartDownLoad = 7,
    Sucess = 8,
    Failure = 9,
    OnDownLoad = 10,
    DownLoadError = 11,
    StartDecompress = 12,
    DecompressSucess = 13,
    DecompressFailure = 14,
    WriteFileSucess = 15,
    WriteFileFailure = 16,
    DownAndDecFinished = 17,
    WriteMD5Files = 18,
    WriteMD5FilesSucess = 19,
    WriteMD5FilesFailure = 20,
    LoadAssets = 21,
    Finished = 22
}
