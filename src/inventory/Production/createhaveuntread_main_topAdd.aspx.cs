/*
 * Header form for adding a new document. It proposes a document number from the user's numbering
 * rows, lets the user pick a prefix or a date through dialogs, and checks the header when the
 * frame set asks for a save. A dialog round trip spans requests: a postback with HiddenCommon set
 * opens the dialog and records its kind in ViewState, and a later load reads the chosen value from
 * Session and clears both. FirstNumber, PrefixCheck, ExistNumber and addOneNumber all write the
 * derived number into txtNumber. On a save request in Session["Event"], AddSave stores the header
 * fields in Session["strMatter"], and the page then submits either the lower frame or the top
 * frame.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace brametra.inventory.Production
{
	/// <summary>
	/// createhaveuntread_main_topAdd 的摘要说明。
	/// </summary>
	public class createhaveuntread_main_topAdd : Page
	{
		protected System.Web.UI.WebControls.TextBox txtState;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox txtManufacturer;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtDate;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox txtNumber;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtPrefix;
		protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{// 在此处放置用户代码以初始化页面
			if (Session["uid"] == null || Session["uid"].ToString() == "")
			{
				Response.Redirect(Request.ApplicationPath + "/PleaseLogin.aspx");
				Response.End();
			}
			
			if (!IsPostBack)
			{
				//txtPrefix双击
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");

				ControlInit();
			}

			// The Session key depends on the kind: kinds ending in 日期 come back in
			// Session["Date"], and any other kind in Session["thingNumber"].
			if(ViewState["KindCommon"]!=null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"]!=null)
			{

				// KindCommon is set only when a dialog is opened; a Session value left without it
				// is not taken for a return.
				switch(ViewState["KindCommon"].ToString() )
				{
					case "前缀":
						txtPrefix.Text=Session["thingNumber"].ToString();
						// A chosen prefix is checked at once and turned into the next free number.
						PrefixCheck(txtPrefix.Text);
						//清空值
						ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "初期日期":
						txtDate.Text=Session["Date"].ToString();
						//清空值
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
						Session["Group"]="8102";

						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"createhaveuntread_main_topAdd");
						break;
					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"createhaveuntread_main_topAdd");
						ViewState["KindCommon"]="初期日期";
						break;						
				}
			}
			// Clears HiddenCommon in the browser after each response, so the next postback carries
			// a kind only if the client sets it again.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");




			if (Session["Event"] != null)
			{
				switch (Session["Event"].ToString())
				{
					case "AddSave":
						// 调用AddSave方法，进行保存操作
						if(AddSave()==0)
						{
							// Success submits the lower frame's form. Failure marks the event as
							// AddSaveMiss and submits the top frame instead.
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].createhaveuntread_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].createhaveuntread_top");		
						}
						break;
				} 
			}
		}

		#region		"控件初始化"
		private void ControlInit()
		{
			txtDate.Text=DateTime.Now.ToShortDateString();
			txtState.Text="OP.未改库存";
			FirstNumber("");
		}
		#endregion

        #region		"保存安全"
        /// <summary>
        /// Checks run in order, and the first failure alerts and returns -1: number present, number
        /// not already used, length at most 9, then date present and parseable. On success it
        /// returns 0 and stores prefix, number, date and txtManufacturer, in that order, in
        /// Session["strMatter"].
        /// </summary>
        private int AddSave()
        {
            if (txtNumber.Text.Trim() == "")
            {
                JSUtil.Alert(this, "领料单号不能为空，请填写！");
                return -1;
            }
            // ExistNumber may clear txtNumber when a hand-typed number is taken, or replace it
            // with a free one when a prefix is set, so the checks below see the updated text.
            ExistNumber(txtPrefix.Text.Trim());
            if (txtNumber.Text == "")
            {
                return -1;
            }
            // Nine matches the width addOneNumber pads to. When a prefix plus digits run longer
            // than that, the number gets no padding and fails here.
            if (txtNumber.Text.Length  > 9)
            {
                JSUtil.Alert(this, "领料单号长度不能大于9！");
                return -1;
            }
            if (txtDate.Text == "")
            {
                JSUtil.Alert(this, "领料日期不能为空，请填写！");
                return -1;
            }
            try
            {
                Convert.ToDateTime(txtDate.Text);
            }
            catch
            {
                JSUtil.Alert(this, "你输入的领料日期类型出错，请重新输入！");
                return -1;
            }
            string[] strMatter = {txtPrefix.Text,txtNumber.Text,txtDate.Text,txtManufacturer.Text};
            Session["strMatter"] = strMatter;
            return 0;
        }
        #endregion

		#region		"单据编号处理"
		/// <summary>
		/// Picks the first usable numbering row for the current user: group '8102', level '2', not
		/// disabled, and a current number below the end number or no end number at all. If there is
		/// no row, the fields are left as they are. Otherwise the number becomes read-only and is
		/// derived from the row's prefix and current number.
		/// </summary>
		private void FirstNumber(string strPrefix)
		{
			//首先选取有效的单据编号
			string strSQL="";
			strSQL="select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='8102' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'";
			if(strPrefix != "")
			{
				strSQL=strSQL+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";
			}
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"系统数据_单据编号");			
			DataTable DT=db.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count<=0) return;
			//显示在TextBox
			txtNumber.ReadOnly=true;
			txtNumber.BackColor=Color.Silver;
			txtPrefix.Text=DT.Rows[0][2].ToString();
			txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
		}

		/// <summary>
		/// Unlike FirstNumber, this does not limit the prefix to the current user. If the derived
		/// number already exists in 仓储库存_业务主表, the current number is raised by one and the method
		/// calls itself again. This repeats until the number is free, the prefix has no usable row
		/// left, or the update fails. Example: 45 is taken, so it is updated to 46 and 46 is
		/// checked.
		/// </summary>
		private void PrefixCheck(string strPrefix)
		{
			//首先选取有效的单据编号
			string strSQL="";
			strSQL="select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='8102' and  系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";
			DBZenberia db=new DBZenberia();
			db.ExecuteSelectCommand(strSQL,"系统数据_单据编号");			
			DataTable DT=db.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count<=0)
			{
				//显示在TextBox
				txtPrefix.Text="";
				txtNumber.Text="";
				txtNumber.ReadOnly=false;
				txtNumber.BackColor=Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！"); 
				return;
			}
			//显示在TextBox
			txtNumber.ReadOnly=true;
			txtNumber.BackColor=Color.Silver;
			txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
			strSQL="Select  单据编号 from 仓储库存_业务主表 where  业务编号='8102' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
			{
				strSQL=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='8102' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
				try
				{
					db.ExecuteModifyCommand(strSQL);
				}
				catch(Exception ea)
				{
					JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+ea.Message.ToString());
					return;
				}
				PrefixCheck(strPrefix);
			}
		}

		/// <summary>
		/// It does not increment the value; it left-pads the parsed number with zeros so that
		/// prefix plus digits total 9. Example: prefix "LL" and "45" give 9-2-2=5 zeros, so
		/// "LL0000045"; an input of "007" parses to 7 first. A non-numeric value returns an empty
		/// string.
		/// </summary>
		private string addOneNumber(string strPrefix,string strNumber)
		{
			long lpp=0;
			string strSTP="";
			try
			{
				lpp=Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}
			strSTP=strPrefix;
			for(int i=0;i<9-strPrefix.Length-lpp.ToString().Length;i++)
			{
				strSTP+="0";
			}
			return strSTP+lpp.ToString();
		}

		/// <summary>
		/// Called only from AddSave. An empty prefix means the number was typed by hand, so a taken
		/// number is cleared for the user to retype. With a prefix, PrefixCheck moves to the next
		/// free number.
		/// </summary>
		private void ExistNumber(string strPrefix)
		{			 
			string strSQL="Select  单据编号 from 仓储库存_业务主表 where  业务编号='8102' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			DBZenberia db=new DBZenberia();
			if(db.ExecuteSelectCommand(strSQL,"仓储库存_业务主表")>0)
			{
				if(strPrefix=="")
				{
					txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！"); 
				}
				else
				{
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！"); 
					PrefixCheck(strPrefix);
				}
			}
		}
		#endregion
        #region Web Form 设计器生成的代码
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
            this.PreRender += new System.EventHandler(this.createhaveuntread_main_topAdd_PreRender);

        }
        #endregion

		/// <summary>
		/// Runs after Page_Load on a postback. An empty prefix makes txtNumber editable again so a
		/// number can be typed by hand.
		/// </summary>
		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{//改变前缀 
			if(txtPrefix.Text.Trim()!="")
			{
				PrefixCheck(txtPrefix.Text.Trim());
			}
			else
			{
                txtNumber.Text = "";
                txtNumber.ReadOnly = false;
                txtNumber.BackColor = Color.White;
			}

		}

		//保持客户端状态
		private void createhaveuntread_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Echoes the posted HiddenCommon back as a hidden field, so the client script can
			// still find the field on the rendered page.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
