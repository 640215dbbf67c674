/*
 * Renders the game frame. With sGameName it stores the name in the static GameData.staticFileName
 * and in Session, then writes an object element pointing at ../game/<name>. With action=fullscreen
 * it opens a screen-sized window on the name stored in Session. The name must reach Session first,
 * because the fullscreen request carries only the action. f_gamename round-trips through view
 * state via the paired SaveViewState and LoadViewState overrides.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Office.GameWindow
{
	/// <summary>
	/// PlayGame 的摘要说明。
	/// </summary>
	public class PlayGame : System.Web.UI.Page
	{
		protected const string sFilePath = @"C:\brametra\Office\Game\";
		protected string f_gamename;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Request["sGameName"]!=null)
			{
				GameData.staticFileName = Request["sGameName"];
				Session["sGameName"] = Request["sGameName"];
				LoadGame();
			}
			if (Request["action"] != null && Request["action"] == "fullscreen")
			{
				// The name is JS-escaped because it sits inside a single-quoted script string. The
				// window measures availWidth-10 by availHeight-30. With no stored name, JsEscape
				// returns "", and the URL becomes ../game/.
				string sBlock = String.Format("window.open('{0}','_blank','height='+ (window.screen.availHeight -30) +',width='+(window.screen.availWidth-10)+'status=0,toolbar=no,menubar=no,location=no,scrollbars=yes,resizable=yes')\n","../game/"+JsEscape((string)Session["sGameName"]));
				JSUtil.ExecuteStartup(this,sBlock);				
			}			
		}
		private void LoadGame()
		{
			string strTemp = "";
			strTemp += "<div align=\"center\">\n";
			strTemp += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" width=\"500\" height=\"400\">\n";
			// The name is HTML-encoded because it lands inside a quoted attribute value.
			strTemp += string.Format("<param name=movie value=\"../game/{0}\">\n" , Server.HtmlEncode((string)Session["sGameName"]));
			strTemp += "<param name=quality value=high>\n";
			strTemp += "</object>\n";
			strTemp += "</div>\n";
			// Written during Page_Load, so this markup is output before the page's rendered
			// content.
			Response.Write(strTemp);
		}
		private static string JsEscape(string s)
		{
			if (s == null) return "";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in s)
			{
				if (c == '\\' || c == '\'' || c == '"' || c < 0x20 || c == '<' || c == '>' || c == '&')
					sb.AppendFormat("\\u{0:x4}", (int)c);
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
		protected override object SaveViewState()
		{
			// Slot 0 holds the base state and slot 1 holds f_gamename. LoadViewState relies on
			// this exact order.
			object[] newState = new object[2];
			newState[0] = base.SaveViewState();
			newState[1] = f_gamename;
			
			return newState;
		}

		protected override void LoadViewState(object saved)
		{
			// Reads the two slots written by SaveViewState. A null slot is skipped, leaving the
			// base state unloaded or f_gamename unchanged.
			object[] saveState = (object[])saved;
			if (saveState[0] != null)  base.LoadViewState(saveState[0]);
			if (saveState[1] != null) f_gamename = (string)saveState[1];
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
