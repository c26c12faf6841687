/*
 * Holds the result of an HTTP request: the raw body bytes given to the constructor, plus a status
 * code and an error string set through properties. GetResponseText decodes the body as UTF-8.
 * SaveResponseToFile writes the bytes unchanged to a file under StreamingAssets.
 */
using System.Text;
using System.IO;
using UnityEngine;

public class HTTPResponse
{
    public HTTPResponse() { }

    public HTTPResponse(byte[] content)
    {
        this.responseBytes = content;
    }

    /// <summary>
    /// 获取发送post请求的返回值
    /// </summary>
    /// <returns></returns>
    public string GetResponseText()
    {
        // Returns null when no body was given, so callers can tell a missing body from an empty
        // one.
        if (responseBytes == null) return null;
        else return Encoding.UTF8.GetString(responseBytes);
    }

    public void SaveResponseToFile(string fileName)
    {
        if (responseBytes == null) return;
        // FileMode.Create replaces any existing file of the same name.
        FileStream fileStream = new FileStream(Path.Combine(Application.streamingAssetsPath, fileName), FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fileStream);
        writer.Write(responseBytes);
        writer.Flush();
        // Closing the BinaryWriter also closes the FileStream beneath it, so the next Close has
        // nothing left to release.
        writer.Close();
        fileStream.Close();
    }

    /* Properties */
    public int StatusCode
    {
        get { return this.statusCode; }
        set { this.statusCode = value; }
    }

    public string Error
    {
        get { return this.error; }
        set { this.error = value; }
    }

    /* Private values */
    private int statusCode;
    private byte[] responseBytes;
    private string error;
};
