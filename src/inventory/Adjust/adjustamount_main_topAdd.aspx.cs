/*
 * Header frame for adding an ADJI adjustment document: it sets default prefix, number, date and
 * state, runs the prefix and date picker dialogs, and validates the header when the session event
 * asks. A dialog round trip spans two requests. A postback with HiddenCommon names the field,
 * opens the dialog and records the field in ViewState["KindCommon"]; a later request finds the
 * dialog's session value, copies it into the box and clears both. A valid save puts the header in
 * Session["strMatter"] and submits the lower frame's add form, while a failure submits the top
 * frame with AddSaveMiss.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.inventory.Adjust
{
	/// <summary>
	/// adjustamount_main_topAdd 的摘要说明。
	/// </summary>
	public class adjustamount_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;
		/// <summary>
		/// Created with each page instance for business code ADJI, it carries the prefix, number
		/// and user state that ControlInit, AddSave and the prefix handler share.
		/// </summary>
		protected autoNumber autoNo=new autoNumber("ADJI");

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			if(!Page.IsPostBack)
			{
				// Double-clicking a box calls client script with the field kind, which posts back
				// with HiddenCommon set to that kind.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('单据日期');");
				ControlInit();
			}
			autoNo.whether=true;
			// A dialog opened on an earlier request has left its result in session;
			// ViewState["KindCommon"] says which field it belongs to. A value left by another
			// page's dialog, without KindCommon or in the other key, is not taken for it.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
				switch(ViewState["KindCommon"].ToString())
				{
                    case "前缀":
                        txtPrefix.Text=Session["thingNumber"].ToString();
                        // Setting Text in code raises no TextChanged, so the handler is called
                        // directly to regenerate the number from the chosen prefix.
                        txtPrefix_TextChanged(null,null);
                        ViewState["KindCommon"]=null;
                        Session["thingNumber"]=null;
                        break;
                    case "单据日期":
                        txtDate.Text=Session["Date"].ToString();
                        ViewState["KindCommon"]=null;
                        Session["Date"]=null;
                        break;
				}
			}
			else if(Request["HiddenCommon"]!=null)
			{
				switch(Request["HiddenCommon"])
				{
                    case "前缀":
                        ViewState["KindCommon"]="前缀";
                        // The prefix dialog reads the business group from this session key.
                        Session["Group"]="ADJI";
                        JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"adjustamount_main_topAdd");
                        break;
                    case "单据日期":
                        JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"adjustamount_main_topAdd");
                        ViewState["KindCommon"]="单据日期";
                        break;
				}

			}
			// Clears the hidden field in the browser so the next postback does not reopen the same
			// dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			//事件响应
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						if(AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].adjustamount_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this, "parent.frames[\"frame_top\"].adjustamount_top");
						}
						break;
				}
			}
		}
		private void ControlInit()
		{
			// These defaults apply on first load only, and postbacks keep the posted values.
			txtDate.Text=DateTime.Now.ToShortDateString();
			txtState.Text="OP.未改库存";
			autoNo.UserNumber=Session["uid"].ToString();
			txtNumber.Text=autoNo.FirstNumber();
			txtPrefix.Text=autoNo.Prefix;
			// A non-empty prefix means the number comes from autoNo, so the box is locked and
			// grayed.
			if(txtPrefix.Text.Trim()!="")
			{
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=Color.Silver;
			}
		}
		private int AddSave()
		{
			if(txtNumber.Text.Trim()=="")
			{
				JSUtil.Alert(this,"入库单号不能为空，请填写！");
				return -1;
			}
			autoNo.OddNumber=txtNumber.Text;//检查单据编号是否已占用
			// If the number is taken and there is no prefix, the box is emptied and the
			// empty-number check below returns -1. With a prefix, a true PrefixCheck returns -1;
			// otherwise the number from autoNo replaces it and saving continues.
			if(autoNo.ExistNumber())
			{
				if(txtPrefix.Text.Trim()=="")
				{
					txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
				}
				else
				{
					autoNo.Prefix=txtPrefix.Text.Trim();
					if(autoNo.PrefixCheck())
					{
						return -1;
					}
					txtNumber.Text=autoNo.OddNumber;
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
				}
			}

			if(txtNumber.Text=="")
			{
				return -1;
			}
			// Nine characters at most, so a ten-character number is rejected.
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this, "入库单号长度不能大于9！");
				return -1;
			}
			if(txtDate.Text=="")
			{
				JSUtil.Alert(this, "入库日期不能为空，请填写！");
				return -1;
			}
			try
			{
				// This only checks that the text parses; the text itself, not the parsed value,
				// goes into the session array.
				System.Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this, "你输入的入库日期类型出错，请重新输入！");
				return -1;
			}

			string[] strMatter=new string[3];
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
			// Prefix, number and date, in that order, are handed through the session to the lower
			// frame.
			Session["strMatter"]=strMatter;
			return 0;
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
			this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.adjustamount_main_topAdd_PreRender);

		}
		#endregion

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim()!="")
			{
				autoNo.Prefix=txtPrefix.Text.Trim();
				// A true result is treated as a rejected prefix: the prefix is cleared and the
				// number is unlocked for manual entry.
				if(autoNo.PrefixCheck())
				{
					txtPrefix.Text="";
					txtNumber.ReadOnly=false;
					txtNumber.BackColor=Color.White;
					JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
					return;
				}

				txtNumber.ReadOnly=true;
				txtNumber.BackColor=Color.Silver;
				txtNumber.Text=autoNo.OddNumber;
			}
			else
			{
				// An empty prefix clears the number and unlocks it for manual entry.
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=Color.White; 
			}
		}

		private void adjustamount_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Writes back the posted HiddenCommon value so the hidden field exists on every
			// render; on first load the value is null.
			this.RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
