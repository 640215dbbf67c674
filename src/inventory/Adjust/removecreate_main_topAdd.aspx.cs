/*
 * Builds the header of a new transfer document (code TFO) inside a page made of frames: number,
 * prefix, date, state, and the out and in depots. Double-clicking a box calls a client script with
 * that box's kind. When the kind comes back in the HiddenCommon field, Page_Load opens a picker
 * dialog and stores the kind in ViewState["KindCommon"]. On a later request it reads the dialog's
 * result from Session["Date"] or Session["thingNumber"]. The depot handlers accept only depots
 * whose responsible employee is linked to the session user, and they keep the box text as
 * code.name. When Session["Event"] is "AddSave", AddSave checks the header and stores it in
 * Session["strMatter"], then hands control to another frame's form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Adjust
{
	public class removecreate_main_topAdd : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtInDepot;
		protected System.Web.UI.WebControls.TextBox txtOutDepot;
		/// <summary>
		/// Created with each page instance for document group TFO, the same group that
		/// Session["Group"] receives when the prefix dialog opens.
		/// </summary>
		protected autoNumber autoNo=new autoNumber("TFO");

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A missing or empty uid sends the user to the login page. Response.End stops the rest
			// of Page_Load from running.
			if(Session["uid"]==null || Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");
				Response.End();
			}
			// The double-click hooks and the defaults are set only on the first request. On
			// postbacks the boxes keep their values through view state.
			if(!Page.IsPostBack)
			{
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				txtOutDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调出仓库');");
				txtInDepot.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('调入仓库');");
				ControlInit();
			}
			// A dialog opened on an earlier request has written its result into Session;
			// ViewState["KindCommon"] names which box it belongs to; a value left
			// without it, or in the key its box does not read, is not taken for a return.
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{
					// Each case clears both the kind and the session key after use, so the same
					// return is not applied on a later postback. The prefix and depot cases call
					// their change handlers directly, so a picked value is checked just as a typed
					// one would be.
					switch(this.ViewState["KindCommon"].ToString())
				{
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						txtPrefix_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "调出仓库":
						// The depot dialog leaves a string array, and only its first element is
						// used.
						txtOutDepot.Text=((string[])Session["thingNumber"])[0];
						txtOutDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "调入仓库":
						txtInDepot.Text=((string[])Session["thingNumber"])[0];
						txtInDepot_TextChanged(null,null);
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
				}
			}
			else if(Request["HiddenCommon"]!=null)  
			{
				// This is reached only when no dialog result is waiting. A kind that matches no
				// case opens nothing.
				switch(Request["HiddenCommon"])
				{
					case "前缀":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						Session["Group"]="TFO";
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"removecreate_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"removecreate_main_topAdd");
						this.ViewState["KindCommon"]="初期日期";
						break;
					case "调出仓库":
					case "调入仓库":
						this.ViewState["KindCommon"]=Request["HiddenCommon"];
						JSUtil.OpenDialog(this,"../Purchase/depot_choose_dialog.aspx",380,500,"removecreate_main_topAdd");
						break;
				}
			}
			// Blanks the hidden field in the browser after each request, so a kind that has been
			// handled is not posted again and does not reopen its dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			// Only "AddSave" is handled. On success the form in frame_main_down is submitted. On
			// failure the event becomes "AddSaveMiss" and the top frame's form is submitted
			// instead.
			if(Session["Event"]!=null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":
						if(AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].removecreate_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].removecreate_top");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Sets defaults for a new document: today's date in the server's short date format, state
		/// OP, and a first number from autoNo for the session user. When autoNo gives a prefix, the
		/// number box is locked and greyed.
		/// </summary>
		private void ControlInit()
		{
			txtDate.Text=System.DateTime.Now.ToShortDateString();
			txtState.Text="OP.未改库存";
			autoNo.UserNumber=Session["uid"].ToString();
			txtNumber.Text=autoNo.FirstNumber();
			txtPrefix.Text=autoNo.Prefix;
			if(txtPrefix.Text.Trim()!="")
			{
				txtNumber.ReadOnly=true;
				txtNumber.BackColor=Color.Silver;
			}
		}

		/// <summary>
		/// Returns 0 after storing the header in Session["strMatter"], or -1 at the first failed
		/// check. The checks run in this order: number present, number not taken, at most 9
		/// characters, date present and parseable, then both depots present.
		/// </summary>
		private int AddSave()
		{
			if(txtNumber.Text.Trim()=="")			// 检查是否非法
			{
				JSUtil.Alert(this,"入库单号不能为空，请填写！");
				return -1;
			}
			// 检查编号如果已存在则自动产生编号
			autoNo.OddNumber=txtNumber.Text;
			// For a number already in use with no prefix, the box is emptied and the empty check
			// below ends the save. With a prefix, PrefixCheck returning true ends the save with no
			// alert. Otherwise the box takes autoNo.OddNumber and the save goes on with that
			// number.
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
					else
					{
						txtNumber.Text=autoNo.OddNumber;
						JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					}
				}
			}
			//检查输入是否有误
			if(txtNumber.Text=="")
			{
				return -1;
			}
			// 检查入库单号是否超过允许位数
			if(txtNumber.Text.Length>9)
			{
				JSUtil.Alert(this,"入库单号长度不能大于9！");
				return -1;
			}
			if(txtDate.Text=="")				// 检查日期是否输入
			{
				JSUtil.Alert(this,"入库日期不能为空，请填写！");
				return -1;
			}
			try									// 检查日期格式是否正确
			{
				// The date is parsed only to test it, using the server culture. The text as typed
				// is what gets stored.
				Convert.ToDateTime(txtDate.Text);
			}
			catch
			{
				JSUtil.Alert(this,"你输入的入库日期类型出错，请重新输入！");
				return -1;
			}
			if(txtOutDepot.Text.Trim()=="")
			{
				JSUtil.Alert(this,"调出仓库不允许为空！");
				return -1;
			}
			if(txtInDepot.Text.Trim()=="")
			{
				JSUtil.Alert(this,"调入仓库不允许为空！");
				return -1;
			}
			// The array order is fixed: 0 prefix, 1 number, 2 date, 3 out depot code, 4 in depot
			// code. Only the text before the first dot is kept, so "D01.Main" becomes "D01", and
			// text without a dot is kept whole.
			string[] strMatter=new string[5];
			strMatter[0]=txtPrefix.Text;
			strMatter[1]=txtNumber.Text;
			strMatter[2]=txtDate.Text;
			string str=txtOutDepot.Text;
			str=str.IndexOf(".")==-1?str:str.Substring(0,str.IndexOf("."));
			strMatter[3]=str;
			str=txtInDepot.Text;
			str=str.IndexOf(".")==-1?str:str.Substring(0,str.IndexOf("."));
			strMatter[4]=str;
			//将信息保存起来带下页使用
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
			this.txtOutDepot.TextChanged += new System.EventHandler(this.txtOutDepot_TextChanged);
			this.txtInDepot.TextChanged += new System.EventHandler(this.txtInDepot_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.removecreate_main_topAdd_PreRender);

		}
		#endregion

		/// <summary>
		/// Runs when a posted prefix has changed, and also from Page_Load after the prefix dialog
		/// returns. If PrefixCheck returns true, the prefix is cleared and the number box is
		/// unlocked for typing. Otherwise the number is locked and filled from autoNo.OddNumber. An
		/// empty prefix empties and unlocks the number.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			if(txtPrefix.Text.Trim()!="")
			{
				autoNo.Prefix=txtPrefix.Text.Trim();
				if(autoNo.PrefixCheck())
				{
					txtPrefix.Text="";
					txtNumber.ReadOnly=false;
					txtNumber.BackColor=Color.White;
					JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
				}
				else
				{
					txtNumber.ReadOnly=true;
					txtNumber.BackColor=Color.Silver;
					txtNumber.Text=autoNo.OddNumber;
				}
			}
			else
			{
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=Color.White;
			}
		}

		/// <summary>
		/// Writes the posted HiddenCommon value back into a hidden field on every response, so the
		/// field exists for the client script.
		/// </summary>
		private void removecreate_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// 用于打开窗体后从窗体传出的值(隐藏)
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}

		/// <summary>
		/// Both boxes are cut to the code before the first dot. Quotes are doubled to fit inside
		/// the SQL literals, and the out code is looked up among depots whose responsible person is
		/// the first employee linked to the user account. A count below 1 clears the box, and so do
		/// equal codes, such as out "D01" with in "D01.Main". A match rewrites the box as
		/// code.name. HiddenDepot in frame_main_down is set to the accepted code or emptied.
		/// </summary>
		private void txtOutDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=txtInDepot.Text;
			string strSelectCmd; 
			string strOutDepot=txtOutDepot.Text;
			if(txtOutDepot.Text!="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf("."));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf("."));
				strSelectCmd="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strOutDepot.Replace("'","''")+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia dbZenberia=new DBZenberia();
				if(dbZenberia.ExecuteSelectCommand(strSelectCmd,"仓储库存_仓库编号")<1)
				{
					txtOutDepot.Text="";
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					JSUtil.Alert(this,"调出仓库编号不存或你无权使用！");
				}
				else if(strInDepot==strOutDepot)
				{
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value=''");
					txtOutDepot.Text="";
					JSUtil.Alert(this,"调出仓库编号不能与调入仓库相同！");
				}
				else
				{
					txtOutDepot.Text=strOutDepot+"."+dbZenberia.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
					JSUtil.ExecuteBlock(this,"parent.frames[\"frame_main_down\"].document.all.HiddenDepot.value='"+strOutDepot+"'");
				}
			}
		}

		/// <summary>
		/// Uses the same lookup and checks as the out-depot handler, applied to the in depot. It
		/// does not touch HiddenDepot in the lower frame.
		/// </summary>
		private void txtInDepot_TextChanged(object sender, System.EventArgs e)
		{
			string strInDepot=txtInDepot.Text;
			string strSelectCmd;
			string strOutDepot=txtOutDepot.Text;
			if(txtInDepot.Text!="")
			{
				strInDepot=strInDepot.IndexOf(".")==-1?strInDepot:strInDepot.Substring(0,strInDepot.IndexOf("."));
				strOutDepot=strOutDepot.IndexOf(".")==-1?strOutDepot:strOutDepot.Substring(0,strOutDepot.IndexOf("."));
				strSelectCmd="select 仓库名称  FROM 仓储库存_仓库编号  where 仓库编号='"+strInDepot.Replace("'","''")+"' and  负责人 in (select top 1 员工编号 from 基础信息_员工编号 where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
				DBZenberia dbZenberia=new DBZenberia();

				if(dbZenberia.ExecuteSelectCommand(strSelectCmd,"仓储库存_仓库编号")<1)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"调入仓库编号不存或你无权使用！");
				}
				else if(strInDepot==strOutDepot)
				{
					txtInDepot.Text="";
					JSUtil.Alert(this,"调出仓库编号不能与调入仓库相同！");
				}
				else
				{
					txtInDepot.Text=strInDepot+"."+dbZenberia.theDataSet.Tables["仓储库存_仓库编号"].Rows[0]["仓库名称"].ToString();
				}
			}
		}
	}
}
