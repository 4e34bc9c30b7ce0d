// Stand-in for AjaxControlToolkit's ModalPopupExtender, which no package registry serves: the
// control named by PopupControlID shows in a response in which Show() was called, and is hidden in
// every other.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ModalPopupExtender : Control
    {
        private bool _shown;

        public string PopupControlID { get; set; }

        public void Show()
        {
            _shown = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            ((WebControl)NamingContainer.FindControl(PopupControlID)).Style["display"] = _shown ? "block" : "none";
        }
    }
}
