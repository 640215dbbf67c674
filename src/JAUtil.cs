/*
 * Writes client-side script blocks into a page as startup scripts. Select selects the text of an
 * element named by ObjectID. OpenDialog opens a modal dialog and, when it returns a value, submits
 * the named form to that value.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace brametra
{
    /// <summary>
    /// 产生 JavaScript 代码的工具类
    /// </summary>
    public class JAUtil
    {
        /// <summary>
        /// 全选 ObjectID 指定的控件
        /// </summary>
        /// <param name="page">输入页面</param>
        /// <param name="ObjectID">选择的对象</param>
        public static void Select(System.Web.UI.Page page,string ObjectID)
        {
            string js =	"<script language=javascript>\n";
            js = js + "\t" + ObjectID + ".select()\n";
            js +=	"</script>";
            // The key is the current time text plus a counter, taking the first counter not yet
            // registered; past 10000 taken keys it uses 10000.
            string sKey = System.DateTime.Now.ToString();
            int x = 0;
            for(;x<10000;x++)
            {
                if(!page.IsStartupScriptRegistered((sKey + x)))
                    break;
            }
            page.RegisterStartupScript(sKey + x,js);
        }

        /// <summary>
        /// An instance method, unlike Select, so callers need a JAUtil object.
        /// </summary>
        public void OpenDialog(System.Web.UI.Page page,string URL,int Width,int Height,string FormName)
        {
            string js =	"<script language=javascript>\n";

            js +=	"\taction=window.showModalDialog(\"" + URL + "\",null,\"" + string.Format("dialogWidth:{0}px;dialogHeight:{1}px;help:no;unadorned:yes;resizable:yes;status:no",Width,Height) + "\");\n";
            js +=	"\tif (action!=null)\n";
            js +=	"\t{\n";
            js +=	"\t\t\t" + FormName + ".action=action;\n";
            js +=	"\t\t\t" + FormName + ".submit();\n";
            js +=	"\t}\n";
            js +=	"</script>";

            string sKey = System.DateTime.Now.ToString();
            int x = 0;
            for(;x<10000;x++)
            {
                if(!page.IsStartupScriptRegistered((sKey + x)))
                    break;
            }
            page.RegisterStartupScript(sKey + x,js);
        }
    }
}
