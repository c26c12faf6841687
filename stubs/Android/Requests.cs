// Stand-in for the Java request objects of the phone's ad and share SDK: plain objects that keep
// the fields set on them, the share folder, the share types and the mini-app details.
using System.Collections.Generic;
using System.IO;

namespace Android
{
    // java.util.ArrayList
    public class JavaList : JavaObject
    {
        readonly List<object> items = new List<object>();
        public JavaList() { javaClass = "java.util.ArrayList"; }
        public bool add(object item) { items.Add(item); return true; }
        public override string toString() { return "[" + string.Join(", ", items) + "]"; }
    }

    // LGBaseConfigAdDTO$ExpectedImageSize
    public class ImageSize : JavaObject
    {
        public ImageSize(int width, int height) { fields["width"] = width; fields["height"] = height; }
    }

    // LGDouYinShareDTO: its files start as an empty list.
    public class DouYinShare : JavaObject
    {
        public DouYinShare() { fields["pathList"] = new JavaList(); }

        // The folder where the files to share are put, under the app's data.
        public static string getShareFilePath()
        {
            return Directory.CreateDirectory(Path.Combine(UnityEngine.Application.persistentDataPath, "share")).FullName;
        }
    }

    // The enum LGDouYinShareDTO$Type.
    public class ShareType : JavaObject
    {
        public static readonly ShareType VIDEO = new ShareType("VIDEO"), PICTURE = new ShareType("PICTURE");
        readonly string name;
        ShareType(string name) { javaClass = "com.ss.union.sdk.videoshare.dto.LGDouYinShareDTO$Type"; this.name = name; }
        public override string toString() { return name; }
    }

    // TikTokMicroAppInfo: the mini-app a share opens.
    public class MicroAppInfo : JavaObject
    {
        public void setAppTitle(string title) { fields["appTitle"] = title; }
        public void setDescription(string description) { fields["description"] = description; }
        public void setAppId(string appId) { fields["appId"] = appId; }
        public void setAppUrl(string appUrl) { fields["appUrl"] = appUrl; }
    }
}
