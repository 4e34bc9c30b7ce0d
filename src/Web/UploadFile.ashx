<%@ WebHandler Language="C#" Class="UploadFile" %>
using System.IO;
using System.Web;
using MVPClassLib.General;

/// <summary>
/// Takes an image that a rich-text editor's image dialog uploads (the file field "upload"), stores
/// it under the query's ImagePath with its own name, and answers with the editor's callback, which
/// carries the file's URL, or a message when the file is not an image.
/// </summary>
public class UploadFile : IHttpHandler
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        HttpPostedFile file = context.Request.Files["upload"];
        string folder = context.Request.QueryString["ImagePath"];
        string fileName = Path.GetFileName(file.FileName);
        string extension = Path.GetExtension(fileName).ToLower();
        string url = "", message = "";
        if (extension == ".jpg" || extension == ".gif" || extension == ".bmp" || extension == ".jpeg" || extension == ".png")
        {
            file.SaveAs(Path.Combine(context.Server.MapPath(folder), fileName));
            url = folder + "/" + fileName;
        }
        else
        {
            message = "Only .jpg, .gif, .bmp, .jpeg and .png images can be uploaded.";
        }
        context.Response.Write(string.Format("<script>window.parent.CKEDITOR.tools.callFunction({0}, '{1}', '{2}');</script>",
            Util.String2Int(context.Request.QueryString["CKEditorFuncNum"]), HttpUtility.JavaScriptStringEncode(url), message));
    }
}
