// Stand-in for CKEditor.NET's CKEditorControl, which no package registry serves: a multi-line
// TextBox that puts the ckeditor4 editor (copied into the site's ckeditor/ folder) on its textarea.
// Its image dialog uploads by a form post, whose answer calls the editor back with the file's URL.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CKEditor.NET
{
    public class CKEditorControl : TextBox
    {
        public CKEditorControl()
        {
            TextMode = TextBoxMode.MultiLine;
            config = new CKEditorConfig(ViewState);
        }

        public CKEditorConfig config { get; private set; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptInclude(typeof(CKEditorControl), "ckeditor", ResolveUrl("~/ckeditor/ckeditor.js"));
            Page.ClientScript.RegisterStartupScript(typeof(CKEditorControl), ClientID, string.Format(
                "CKEDITOR.replace('{0}', {{ filebrowserImageUploadUrl: '{1}', filebrowserUploadMethod: 'form', readOnly: {2} }});",
                ClientID, config.filebrowserImageUploadUrl, Enabled ? "false" : "true"), true);
        }
    }

    /// <summary>The editor's settings, kept in the control's ViewState so that they last across postbacks.</summary>
    public class CKEditorConfig
    {
        private readonly StateBag _state;

        internal CKEditorConfig(StateBag state)
        {
            _state = state;
        }

        public string filebrowserImageUploadUrl
        {
            get { return (string)_state["filebrowserImageUploadUrl"]; }
            set { _state["filebrowserImageUploadUrl"] = value; }
        }
    }
}
