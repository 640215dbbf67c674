/*
 * Edits the header of a new receiving document in group 6101 and, on save, hands its values to the
 * detail frame through Session["strMatter"]. The number is either typed freely or, when a usable
 * prefix exists, computed from the prefix's stored current number and made read-only. PrefixCheck
 * and ExistNumber raise that counter and retry until the number is not already used.
 * Double-clicking the prefix or date box starts a two-postback dialog exchange: the first postback
 * opens the dialog and records the kind in ViewState, and the next copies the dialog's Session
 * result into the box. An Event of AddSave triggers validation and, on success, submits the detail
 * frame's form.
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
using brametra;
using Microsoft.Web.UI.WebControls;

namespace brametra.inventory.Purchase
{
	/// <summary>
	/// purchasecomein_main_topAdd 的摘要说明。
	/// </summary>
	public class purchasecomein_main_topAdd : System.Web.UI.Page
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
		{
			// 在此处放置用户代码以初始化页面
			if (Session["uid"]==null||Session["uid"].ToString()=="")
			{
				Response.Redirect(Request.ApplicationPath+"/PleaseLogin.aspx");	
				Response.End();
			}
			if (!Page.IsPostBack)
			{
				// The double-click script receives the kind name, and the HiddenCommon field, read
				// further down, brings it back on the postback.
				txtPrefix.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('前缀');");
				txtDate.Attributes.Add("ondblclick","return  TextBoxCommon_onDblClick('初期日期');");
				ControlInit();
			}
			
			// Kinds ending in 日期 read their result from Session["Date"], the others from
			// Session["thingNumber"]. Both the session value and the ViewState kind are cleared
			// after use so the box is not overwritten again.
			if (ViewState["KindCommon"] != null && Session[ViewState["KindCommon"].ToString().EndsWith("日期") ? "Date" : "thingNumber"] != null)
			{
				switch (this.ViewState["KindCommon"].ToString())
				{
					case "前缀":
						this.txtPrefix.Text = Session["thingNumber"].ToString();
						// A chosen prefix is checked at once, which also fills in the next free
						// number.
						this.PrefixCheck(txtPrefix.Text);

						//全局变量清空
						this.ViewState["KindCommon"]=null;
						Session["thingNumber"]=null;
						break;
					case "初期日期":
						this.txtDate.Text = Session["Date"].ToString();

						//全局变量清空
						this.ViewState["KindCommon"]=null;
						Session["Date"]=null;
						break;
				}
			}
			else if (Request["HiddenCommon"] != null)
			{
				switch (Request["HiddenCommon"])
				{
					case "前缀":
						this.ViewState["KindCommon"] = "前缀";
						// Group 6101 is left in Session["Group"] for the prefix dialog.
						Session["Group"]="6101";//采购进货
						JSUtil.OpenDialog(this,"../other/begin_prefix_choose_dialog.aspx",250,500,"purchasecomein_main_topAdd");
						break;

					case "初期日期":
						JSUtil.OpenDialog(this,"../../BaseInfo/CorporationInfo/calendardate_dialog.aspx",300,250,"purchasecomein_main_topAdd");
						this.ViewState["KindCommon"] = "初期日期";
						break;

				}
			}
			
			// Blanking the hidden field on the client keeps a later postback from reopening the
			// same dialog.
			JSUtil.ExecuteBlock(this,"document.all.HiddenCommon.value=\"\";");
			
			if (Session["Event"] != null)
			{
				switch(Session["Event"].ToString())
				{
					case "AddSave":            
						// On success the detail frame is submitted to continue the save. On
						// failure the top toolbar is resubmitted with Event set to AddSaveMiss.
						if (AddSave()==0)
						{
							JSUtil.SubmitForm(this,"parent.frames[\"frame_main_down\"].purchasecomein_main_downAdd");
						}
						else
						{
							Session["Event"]="AddSaveMiss";
							JSUtil.SubmitForm(this,"parent.frames[\"frame_top\"].purchasecomein_top");
						}
						break;
					default:
						break;
				}
			}
		}

		//页面控件的初始化
		private void ControlInit()
		{
			// Today's date in the server culture's short format, the same format
			// Convert.ToDateTime later parses.
			this.txtDate.Text =System.DateTime.Now.ToShortDateString();
            this.txtState.Text="OP.未改库存";

			//单据编号
			FirstNumber("");

		}

		//添加保存过程
		int AddSave()
		{
			//单据编号
			if(this.txtNumber.Text == "")
			{
				JSUtil.Alert(this,"收料单号不能为空，请填写！");
				return -1;
			}
			// Nine characters is also the width that addOneNumber pads prefixed numbers to.
			if(this.txtNumber.Text.Length > 9)
			{
				JSUtil.Alert(this,"收料单号长度不能大于9！");
				return -1;
			}

			//收料日期
			if(this.txtDate.Text == "")
			{
				JSUtil.Alert(this,"收料日期不能为空，请填写！");
				return -1;
			}
			else
			{
				try
				{
					// The date is only checked for parsing; the text is stored as typed.
					Convert.ToDateTime(this.txtDate.Text); 
				}
				catch
				{
					JSUtil.Alert(this,"你输入的收料日期类型出错，请重新输入！");
					return -1;
				}
			}

			//唯一性确认
			this.ExistNumber(this.txtPrefix.Text);
			// ExistNumber empties the number when a hand-typed number, with no prefix, is already
			// used, or when the prefix runs out of numbers. A prefixed number that is taken is
			// replaced by the next free one instead.
			if(this.txtNumber.Text == "")
			{
				return -1;
			}
			
			//保存数据
			Session["strMatter"] = new string[4]{this.txtPrefix.Text.ToString(),this.txtNumber.Text.ToString(),this.txtDate.Text.ToString(),this.txtManufacturer.Text.IndexOf(".")==-1?this.txtManufacturer.Text:this.txtManufacturer.Text.Substring(0,this.txtManufacturer.Text.IndexOf("."))};
			
			// Reached only after strMatter holds prefix, number, date and supplier code. The
			// supplier code is the supplier text before its first dot, so S01.Name is stored as
			// S01.
			return 0;
		}

		//单据编号的初始化
		private void FirstNumber(string strPrefix)
		{
			// Picks a prefix that belongs to group 6101 at level 2, is not disabled and is
			// assigned to the logged-in user. Its current number must be below its end number, or
			// it must have no end number. Quotes in the embedded values are doubled.
			string str = @"select     系统数据_单据编号.组别,系统数据_单据编号.级数,系统数据_单据编号.前缀,系统数据_单据编号.当前编号 from 系统数据_单据编号,系统数据_单据用户  where (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and   系统数据_单据编号.组别='6101' and  系统数据_单据编号.级数='2' and 系统数据_单据编号.禁用='N'  and 系统数据_单据编号.前缀=系统数据_单据用户.前缀  and 系统数据_单据用户.用户帐号='"+Session["uid"].ToString().Replace("'","''")+"'";
			if (strPrefix!="") {str=str+"  and  系统数据_单据用户.前缀='"+strPrefix.Replace("'","''")+"'";}			
			DBZenberia mydb=new DBZenberia();
			mydb.ExecuteSelectCommand(str,"系统数据_单据编号");
			DataTable DT=mydb.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count>0) 
			{
				// With no matching prefix, the number box keeps its default state and the user
				// types the number.
				this.txtNumber.ReadOnly=true;
				this.txtNumber.BackColor=System.Drawing.Color.Silver;
				this.txtPrefix.Text=DT.Rows[0][2].ToString();
				// The number is built from the stored current number as it is. For prefix SL and
				// current number 15, the result is SL, then five zeros, then 15: SL0000015.
				this.txtNumber.Text=this.addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());
			}
		}

		//判断前缀是否存在并且没有被禁用
		private void PrefixCheck(string strPrefix)
		{
			//判断系统中是否有此前缀
			string str=@"select     组别,级数,前缀,当前编号 from 系统数据_单据编号  where  (系统数据_单据编号.当前编号<系统数据_单据编号.结束编号 or 系统数据_单据编号.结束编号 is null ) and 系统数据_单据编号.组别='6101' and  系统数据_单据编号.级数='2' and 前缀='"+strPrefix.Replace("'","''")+"' and  禁用='N'";
			DBZenberia mydb= new DBZenberia();
			mydb.ExecuteSelectCommand(str,"系统数据_单据编号");
			DataTable DT=mydb.theDataSet.Tables["系统数据_单据编号"];
			if(DT.Rows.Count>0) 
			{
				this.txtNumber.ReadOnly=true;
				this.txtNumber.BackColor=System.Drawing.Color.Silver;
				this.txtNumber.Text=addOneNumber(DT.Rows[0][2].ToString().Trim(),DT.Rows[0][3].ToString());

				// If the computed number is already used by a 6101 document, the prefix's counter
				// is raised by one and the check runs again. This repeats until a free number is
				// found, or until the counter reaches the end number and the prefix no longer
				// matches.
				str="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6101' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
				if(mydb.ExecuteSelectCommand(str,"仓储库存_业务主表")>0)//重复了
				{
						str=string.Format("update 系统数据_单据编号 set  当前编号=当前编号+1 where  组别='6101' and  级数='2' and 前缀='{0}'",strPrefix.Replace("'","''"));
						try 
						{
							mydb.ExecuteModifyCommand(str);
						}
						catch(Exception ex) 
						{
							// A failed update stops the retry and leaves the number already shown.
							JSUtil.Alert(this,"修改系统数据_单据编号出错，出错原因为："+ex.Message.ToString());
							return;
						}

						PrefixCheck(strPrefix);	//再次判断
				}
			}
			else 
			{
				//没有让此前缀字段清空
				this.txtPrefix.Text="";
				// Clearing both boxes and unlocking the number lets the user type a number by
				// hand.
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly=false;
				this.txtNumber.BackColor=System.Drawing.Color.White;
				JSUtil.Alert(this,"此前缀不存在或者被禁用，请重新输入！");
			}
			
		}

		//增加1后得到新的单据编号
		private  string addOneNumber(string strPrefix,string strNumber)
		{
			// A current number that is not a whole number yields an empty number.
			Int64 intNumber=0;
			try 
			{
				intNumber = Convert.ToInt64(strNumber);
			}
			catch
			{
				return "";
			}

			string strNumber2 = strPrefix;
			// Zeros fill the number up to nine characters. When prefix and digits already reach
			// nine or more, none are added, and a longer result fails the length check in AddSave.
			for (int i=0; i<9-strPrefix.Length-intNumber.ToString().Length ; i++)
			{
				strNumber2 = strNumber2 + "0";
			}
			return (strNumber2 + intNumber.ToString());

		}

		//判断单据编号是不是业务主表中已经存在
		private void ExistNumber(string strPrefix)
		{
			// Looks for the typed or computed number among existing 6101 documents.
			string str="Select  单据编号 from 仓储库存_业务主表 where  业务编号='6101' and 单据编号='"+txtNumber.Text.Replace("'","''")+"'";
			DBZenberia mydb=new DBZenberia();
			if(mydb.ExecuteSelectCommand(str,"仓储库存_业务主表")>0)
			{
				// Without a prefix the number was typed by hand, so it is cleared for the user to
				// choose another. With a prefix, PrefixCheck advances the counter and fills in a
				// new number.
				if (strPrefix=="")
				{
					this.txtNumber.Text="";
					JSUtil.Alert(this,"单据编号已被使用，请重新输入新编号！");
					return;
				}
				else 
				{
					JSUtil.Alert(this,"此单号已被占用，现改为另一单号！");
					PrefixCheck(strPrefix);

				}
			}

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
			this.PreRender += new System.EventHandler(this.purchasecomein_main_topAdd_PreRender);

		}
		#endregion

		private void txtPrefix_TextChanged(object sender, System.EventArgs e)
		{
			// Runs after Page_Load on the postback. An emptied prefix unlocks the number box for
			// typing.
			if (this.txtPrefix.Text.Trim()!="")
			{
				this.PrefixCheck(this.txtPrefix.Text.Trim());
			}
			else
			{
				this.txtNumber.Text="";
				this.txtNumber.ReadOnly=false;
				this.txtNumber.BackColor=System.Drawing.Color.White;
			}
		}

		private void purchasecomein_main_topAdd_PreRender(object sender, System.EventArgs e)
		{
			// Puts the posted kind name back into the form as the HiddenCommon field, so the
			// client script that blanks it finds the field on every render.
			RegisterHiddenField("HiddenCommon",Request["HiddenCommon"]);
		}
	}
}
