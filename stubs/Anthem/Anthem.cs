// Stand-in for Anthem.NET, which no registry serves: its controls over their System.Web namesakes.
// Every postback is a full one, so every control is redrawn and UpdateAfterCallBack is only kept.
using System;
using System.Web;
using System.Web.UI;
using W = System.Web.UI.WebControls;

namespace Anthem
{
    /// <summary>
    /// Each control is its System.Web namesake plus a settable UpdateAfterCallBack flag; Manager
    /// hands scripts to the ClientScript of the Page serving the current request.
    /// </summary>
    public class Button : W.Button { public bool UpdateAfterCallBack { get; set; } }
    public class GridView : W.GridView { public bool UpdateAfterCallBack { get; set; } }
    public class Panel : W.Panel { public bool UpdateAfterCallBack { get; set; } }
    public class Label : W.Label { public bool UpdateAfterCallBack { get; set; } }
    public class TextBox : W.TextBox { public bool UpdateAfterCallBack { get; set; } }
    public class DropDownList : W.DropDownList { public bool UpdateAfterCallBack { get; set; } }
    public class ListBox : W.ListBox { public bool UpdateAfterCallBack { get; set; } }
    public class ValidationSummary : W.ValidationSummary { public bool UpdateAfterCallBack { get; set; } }
    public class RequiredFieldValidator : W.RequiredFieldValidator { public bool UpdateAfterCallBack { get; set; } }

    public static class Manager
    {
        public static void RegisterStartupScript(Type type, string key, string script, bool addScriptTags)
        {
            ((Page)HttpContext.Current.Handler).ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
        }

        public static void RegisterClientScriptBlock(Type type, string key, string script, bool addScriptTags)
        {
            ((Page)HttpContext.Current.Handler).ClientScript.RegisterClientScriptBlock(type, key, script, addScriptTags);
        }
    }
}
