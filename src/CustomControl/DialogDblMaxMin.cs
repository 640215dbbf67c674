/*
 * Keeps a modal dialog's normal position and size, plus a maximized flag, in five hidden form
 * fields so they survive postbacks, and emits client script that switches the dialog between full
 * screen and that stored geometry when the page body is double-clicked. Page_Load registers the
 * double-click function and its binding, then one of two window_onload versions depending on
 * whether the request is a postback, then the onload binding. Server code reads the fields through
 * int properties that return -1 for an empty field, and MaxizeDialog forces full screen through a
 * startup script. Each script is registered under a key made from the current time plus a counter.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace brametra.CustomControl
{
	/// <summary>
	///		DialogDblMaxMin 的摘要说明。
	/// </summary>
	public abstract class DialogDblMaxMin : System.Web.UI.UserControl
	{
		/// <summary>
		/// Holds "1" when maximized and anything else otherwise; the IsDialogMax setter,
		/// MaxizeDialog and the client scripts all write it, and the scripts find it through its
		/// ClientID.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenIsDialogMax;
		/// <summary>
		/// The geometry fields hold bare pixel integers without "px"; the client scripts store
		/// parseInt results here and add "px" back when restoring.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenDialogLeft;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenDialogTop;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenDialogWidth;
		protected System.Web.UI.HtmlControls.HtmlInputHidden HiddenDialogHeight;
		/// <summary>
		/// Returns -1 while the field is empty, as it is on a first request until something sets
		/// it, since the client onload fills it only in the browser.
		/// </summary>
		public int DialogWidth
		{
			set
			{
				HiddenDialogWidth.Value=value.ToString();
			}
			get
			{
				if (HiddenDialogWidth.Value==null || HiddenDialogWidth.Value=="")
					return -1;
				else
					return int.Parse(HiddenDialogWidth.Value);
			}
		}
		public int DialogHeight
		{
			set
			{
				HiddenDialogHeight.Value=value.ToString();
			}
			get
			{
				if (HiddenDialogHeight.Value==null || HiddenDialogHeight.Value=="")
					return -1;
				else
					return int.Parse(HiddenDialogHeight.Value);
			}
		}
		/// <summary>
		/// "-1" has a meaning for the client toggle: when the left or top field holds "-1",
		/// restoring centres the dialog on that axis instead of using a fixed position.
		/// </summary>
		public int DialogLeft
		{
			set
			{
				HiddenDialogLeft.Value=value.ToString();
			}
			get
			{
				if (HiddenDialogLeft.Value==null || HiddenDialogLeft.Value=="")
					return -1;
				else
					return int.Parse(HiddenDialogLeft.Value);
			}
		}
		public int DialogTop
		{
			set
			{
				HiddenDialogTop.Value=value.ToString();
			}
			get
			{
				if (HiddenDialogTop.Value==null || HiddenDialogTop.Value=="")
					return -1;
				else
					return int.Parse(HiddenDialogTop.Value);
			}
		}
		/// <summary>
		/// Any value other than "1", including an empty field, reads as false.
		/// </summary>
		public bool IsDialogMax
		{
			set
			{
				if (value)
					this.HiddenIsDialogMax.Value="1";
				else
					this.HiddenIsDialogMax.Value="0";
			}
			get
			{
				if (this.HiddenIsDialogMax.Value=="1")
					return true;
				else
					return false;
			}
		}
		/// <summary>
		/// Sets the flag on the server so the rendered field says "1", and emits a startup script
		/// that resizes the dialog to the whole available screen at 0,0 and writes "1" in the
		/// browser too; a later body double-click then restores the stored geometry.
		/// </summary>
		public void MaxizeDialog()
		{
			IsDialogMax=true;
			string sClientScript="<script language=\"javascript\">\n";
			sClientScript+="\twindow.dialogTop='0px';\n";
			sClientScript+="\twindow.dialogLeft='0px';\n";
			sClientScript+="\twindow.dialogWidth=screen.availWidth+'px';\n";
			sClientScript+="\twindow.dialogHeight=screen.availHeight+'px';\n";
			sClientScript+="\tdocument.all."+this.HiddenIsDialogMax.ClientID+".value='1';\n";
			sClientScript+="</script>\n";
			JSUtil_RegisterStartupScript(this.Page,sClientScript);
		}
		/// <summary>
		/// Binds document_ondblclick through the script element's for/event attributes and passes
		/// its return value back from the event.
		/// </summary>
		private void RegisterEvent_DocumentOnDblClick()
		{
			string sClientScript="<script language=\"javascript\" for=\"document\" event=\"ondblclick\">\n";
			sClientScript+="\treturn document_ondblclick();\n";
			sClientScript+="</script>\n";		
			JSUtil_RegisterClientScriptBlock(this.Page,sClientScript);
		}
		private void RegisterEvent_WindowOnLoad()
		{
			// Bound with attachEvent/addEventListener: a browser other than IE runs a for="window" event="onload"
			// script at once, where its return is a syntax error.
			string sClientScript="<script language=\"javascript\">\n";
			sClientScript+="\tif(window.attachEvent)window.attachEvent(\"onload\",window_onload);else window.addEventListener(\"load\",window_onload,false);\n";
			sClientScript+="</script>\n";		
			JSUtil_RegisterClientScriptBlock(this.Page,sClientScript);
		}
		private void RegisterFunction_DocumentOnDblClick()
		{
			string sClientScript="<script language=\"javascript\">\n";
			sClientScript+="\tfunction document_ondblclick()\n";
			sClientScript+="\t{\n";
			// Only double-clicks whose source is the BODY element itself toggle; double-clicks on
			// elements inside the page are ignored.
			sClientScript+="\t\tif (event.srcElement.tagName=='BODY')\n";
			sClientScript+="\t\t\tif (document.all."+this.HiddenIsDialogMax.ClientID+".value=='0')\n";
			sClientScript+="\t\t\t{\n";
			sClientScript+="\t\t\t\twindow.dialogTop='0px';\n";
			sClientScript+="\t\t\t\twindow.dialogLeft='0px';\n";
			sClientScript+="\t\t\t\twindow.dialogWidth=screen.availWidth+'px';\n";
			sClientScript+="\t\t\t\twindow.dialogHeight=screen.availHeight+'px';\n";
			sClientScript+="\t\t\t\tdocument.all."+this.HiddenIsDialogMax.ClientID+".value='1';\n";
			sClientScript+="\t\t\t}\n";
			sClientScript+="\t\t\telse\n";
			sClientScript+="\t\t\t{\n";
			// When restoring, a stored top of "-1" centres vertically: availHeight 768 and height
			// 450 give (768-450)/2 = 159, so dialogTop becomes '159px'. Left is handled the same
			// way with widths.
			sClientScript+="\t\t\t\tif (document.all."+this.HiddenDialogTop.ClientID+".value=='-1')\n";
			sClientScript+="\t\t\t\t\twindow.dialogTop=(screen.availHeight-parseInt(document.all."+this.HiddenDialogHeight.ClientID+".value))/2+'px';\n";
			sClientScript+="\t\t\t\telse\n";
			sClientScript+="\t\t\t\t\twindow.dialogTop=document.all."+this.HiddenDialogTop.ClientID+".value+'px';\n";
			sClientScript+="\t\t\t\tif (document.all."+this.HiddenDialogLeft.ClientID+".value=='-1')\n";
			sClientScript+="\t\t\t\t\twindow.dialogLeft=(screen.availWidth-parseInt(document.all."+this.HiddenDialogWidth.ClientID+".value))/2+'px';\n";
			sClientScript+="\t\t\t\telse\n";
			sClientScript+="\t\t\t\t\twindow.dialogLeft=document.all."+this.HiddenDialogLeft.ClientID+".value+'px';\n";
			sClientScript+="\t\t\t\twindow.dialogWidth=document.all."+this.HiddenDialogWidth.ClientID+".value+'px';\n";
			sClientScript+="\t\t\t\twindow.dialogHeight=document.all."+this.HiddenDialogHeight.ClientID+".value+'px';\n";
			sClientScript+="\t\t\t\tdocument.all."+this.HiddenIsDialogMax.ClientID+".value='0';\n";
			sClientScript+="\t\t\t}\n";
			sClientScript+="\t}\n";
			sClientScript+="</script>\n";		
			JSUtil_RegisterClientScriptBlock(this.Page,sClientScript);
		}
		/// <summary>
		/// First-load version: each empty field is filled from the dialog's current value, so
		/// dialogWidth '600px' stores 600, while values the server already set are kept.
		/// </summary>
		private void RegisterFunction_WindowOnLoad_NotPostBack()
		{
			string sClientScript="<script language=\"javascript\">\n";
			sClientScript+="\tfunction window_onload()\n";
			sClientScript+="\t{\n";
			sClientScript+="\t\tif (window.dialogTop!=null && (document.all."+this.HiddenDialogTop.ClientID+".value==null || document.all."+this.HiddenDialogTop.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogTop.ClientID+".value=parseInt(window.dialogTop);\n";
			sClientScript+="\t\tif (window.dialogLeft!=null && (document.all."+this.HiddenDialogLeft.ClientID+".value==null || document.all."+this.HiddenDialogLeft.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogLeft.ClientID+".value=parseInt(window.dialogLeft);\n";
			sClientScript+="\t\tif (window.dialogWidth!=null && (document.all."+this.HiddenDialogWidth.ClientID+".value==null || document.all."+this.HiddenDialogWidth.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogWidth.ClientID+".value=parseInt(window.dialogWidth);\n";
			sClientScript+="\t\tif (window.dialogHeight!=null && (document.all."+this.HiddenDialogHeight.ClientID+".value==null || document.all."+this.HiddenDialogHeight.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogHeight.ClientID+".value=parseInt(window.dialogHeight);\n";
			// A dialog that opened at exactly the available screen size is recorded as maximized;
			// otherwise a flag of "1" rendered by the server, through IsDialogMax or MaxizeDialog,
			// makes the dialog grow to full screen now.
			sClientScript+="\t\tif (parseInt(window.dialogWidth)==screen.availWidth && parseInt(window.dialogHeight)==screen.availHeight)\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenIsDialogMax.ClientID+".value='1';\n";
			sClientScript+="\t\telse\n";
			sClientScript+="\t\t\tif (document.all."+this.HiddenIsDialogMax.ClientID+".value=='1')\n";
			sClientScript+="\t\t\t{\n";
			sClientScript+="\t\t\t\twindow.dialogTop='0px';\n";
			sClientScript+="\t\t\t\twindow.dialogLeft='0px';\n";
			sClientScript+="\t\t\t\twindow.dialogWidth=screen.availWidth+'px';\n";
			sClientScript+="\t\t\t\twindow.dialogHeight=screen.availHeight+'px';\n";
			sClientScript+="\t\t\t}\n";
			sClientScript+="\t}\n";
			sClientScript+="</script>\n";		
			JSUtil_RegisterClientScriptBlock(this.Page,sClientScript);
		}
		/// <summary>
		/// Postback version: the fields arrive with the values posted from the previous round, so
		/// the fill touches only empty ones and there is no full-size detection; a stored "1"
		/// applies full screen again.
		/// </summary>
		private void RegisterFunction_WindowOnLoad_IsPostBack()
		{
			string sClientScript="<script language=\"javascript\">\n";
			sClientScript+="\tfunction window_onload()\n";
			sClientScript+="\t{\n";
			sClientScript+="\t\tif (window.dialogTop!=null && (document.all."+this.HiddenDialogTop.ClientID+".value==null || document.all."+this.HiddenDialogTop.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogTop.ClientID+".value=parseInt(window.dialogTop);\n";
			sClientScript+="\t\tif (window.dialogLeft!=null && (document.all."+this.HiddenDialogLeft.ClientID+".value==null || document.all."+this.HiddenDialogLeft.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogLeft.ClientID+".value=parseInt(window.dialogLeft);\n";
			sClientScript+="\t\tif (window.dialogWidth!=null && (document.all."+this.HiddenDialogWidth.ClientID+".value==null || document.all."+this.HiddenDialogWidth.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogWidth.ClientID+".value=parseInt(window.dialogWidth);\n";
			sClientScript+="\t\tif (window.dialogHeight!=null && (document.all."+this.HiddenDialogHeight.ClientID+".value==null || document.all."+this.HiddenDialogHeight.ClientID+".value==''))\n";
			sClientScript+="\t\t\tdocument.all."+this.HiddenDialogHeight.ClientID+".value=parseInt(window.dialogHeight);\n";
			sClientScript+="\t\tif (document.all."+this.HiddenIsDialogMax.ClientID+".value=='1')\n";
			sClientScript+="\t\t{\n";
			sClientScript+="\t\t\twindow.dialogTop='0px';\n";
			sClientScript+="\t\t\twindow.dialogLeft='0px';\n";
			sClientScript+="\t\t\twindow.dialogWidth=screen.availWidth+'px';\n";
			sClientScript+="\t\t\twindow.dialogHeight=screen.availHeight+'px';\n";
			sClientScript+="\t\t}\n";
			sClientScript+="\t}\n";
			sClientScript+="</script>\n";		
			JSUtil_RegisterClientScriptBlock(this.Page,sClientScript);
		}
		/// <summary>
		/// The functions are registered before the blocks that bind them because the onload binding
		/// passes window_onload by reference and needs it already defined. Only one window_onload
		/// version is emitted per request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			RegisterFunction_DocumentOnDblClick();
			RegisterEvent_DocumentOnDblClick();
			if (IsPostBack)
				RegisterFunction_WindowOnLoad_IsPostBack();
			else
				RegisterFunction_WindowOnLoad_NotPostBack();
			RegisterEvent_WindowOnLoad();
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
		/// <summary>
		/// The key is DateTime.Now.ToString() plus the first counter value not yet used. Two
		/// scripts registered within the same second therefore get keys ending in 0 and 1, rather
		/// than the second being ignored as a duplicate. If all 10000 keys are taken, the loop
		/// exits with i = 10000 and that key is used.
		/// </summary>
		private void JSUtil_RegisterStartupScript(System.Web.UI.Page page,string script)
		{
			string sDateTime=System.DateTime.Now.ToString();
			int i=0;
			for (i=0;i<10000;i++)
			{
				if (!page.IsStartupScriptRegistered(sDateTime+i.ToString()))
				{
					break;
				}
			}
			page.RegisterStartupScript(sDateTime+i.ToString(),script);
		}
		/// <summary>
		/// Uses the same keying as the startup variant, but checks it against client script blocks,
		/// which have their own set of keys.
		/// </summary>
		private void JSUtil_RegisterClientScriptBlock(System.Web.UI.Page page,string script)
		{
			string sDateTime=System.DateTime.Now.ToString();
			int i=0;
			for (i=0;i<10000;i++)
			{
				if (!page.IsClientScriptBlockRegistered(sDateTime+i.ToString()))
				{
					break;
				}
			}
			page.RegisterClientScriptBlock(sDateTime+i.ToString(),script);
		}
	}
}
