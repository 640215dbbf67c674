/*
 * Serves a report form for inspection ranking prints. On every load, Action marks the range
 * textboxes for double-click use. It then looks at the key in Hidden1 and either opens a picker
 * dialog or copies that picker's Session result back into a textbox. Picking takes two requests: a
 * textbox key such as txtStartDate opens a dialog and leaves Hidden1 holding the return key
 * StartDate, and a later request carrying that key reads and clears the Session slot. The Print
 * button runs Check, then Print, which calls FillData to run the chosen stored procedure and
 * passes the matching Crystal report to the shared print page through Session.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;
using CrystalDecisions.CrystalReports.Engine;
using Microsoft.Web.UI.WebControls;
using System.IO;

namespace brametra.Quality.Report
{
	/// <summary>
	/// printranking01 的摘要说明。
	/// </summary>
	public class printranking01 : System.Web.UI.Page
	{
		/// <summary>
		/// Holds the picker step between requests: Action sets it to a return key after opening a
		/// dialog and to null after reading the result.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden Hidden1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButtonList rdlType;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.Label Label7;
		protected System.Web.UI.WebControls.TextBox txtEndPart;
		protected System.Web.UI.WebControls.TextBox txtStartPart;
		protected System.Web.UI.WebControls.TextBox txtEndVendor;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox txtStartVendor;
		protected System.Web.UI.WebControls.Label Label9;
		protected System.Web.UI.WebControls.Label Label11;
		protected System.Web.UI.WebControls.Label Label12;
		protected System.Web.UI.WebControls.TextBox txtStartIqcno;
		protected System.Web.UI.WebControls.TextBox txtEndIqcno;
		protected System.Web.UI.WebControls.Label Label13;
		protected System.Web.UI.WebControls.Label Label14;
		protected System.Web.UI.WebControls.TextBox txtStartSeq;
		protected System.Web.UI.WebControls.TextBox txtEndSeq;
		protected System.Web.UI.WebControls.Label Label2;
		/// <summary>
		/// Its index, 0 to 3, picks both the stored procedure and the report file in Print, and the
		/// two switches there pair by that same index.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList drpChoose;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.TextBox txtCount;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.Action();
		}

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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
			this.Toolbar1.ButtonClick += new System.EventHandler(Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Called from Page_Load on every request, so the attributes and styles below are added to
		/// each rendered page, and the picker step runs only when Hidden1 names a key in the shared
		/// table.
		/// </summary>
		private void Action()
		{
			// The lookup table is built only when SwitchCaseTables.PrintRanking01 is null and then reused on later requests,
			// so any new key added here must also get its own case in the switch below.
			if(SwitchCaseTables.PrintRanking01==null)
			{
				// Keys come in pairs: the even value is the textbox key that opens a dialog and
				// the next odd value is the return key that reads its result, for example
				// txtStartPart is 8 and StartPart is 9.
				Hashtable ht=new Hashtable(32,0.5f);
				ht.Add("txtStartIqcno",0);
				ht.Add("StartIqcno",1);
				ht.Add("txtEndIqcno",2);
				ht.Add("EndIqcno",3);

				ht.Add("txtStartDate",4);
				ht.Add("StartDate",5);
				ht.Add("txtEndDate",6);
				ht.Add("EndDate",7);

				ht.Add("txtStartPart",8);
				ht.Add("StartPart",9);
				ht.Add("txtEndPart",10);
				ht.Add("EndPart",11);

				ht.Add("txtStartVendor",12);
				ht.Add("StartVendor",13);
				ht.Add("txtEndVendor",14);
				ht.Add("EndVendor",15);

				SwitchCaseTables.PrintRanking01=ht;
			}

			//增加事件
			this.txtStartIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndIqcno.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtStartDate.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndDate.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtStartPart.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndPart.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtStartVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			this.txtEndVendor.Attributes.Add("ondblclick","txtDblClick(this)");
			// The drop-shadow filter goes on the Iqcno, Part and Vendor boxes only; the two date
			// boxes get the double-click handler but no filter.
			this.txtStartIqcno.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			this.txtEndIqcno.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			this.txtStartPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			this.txtEndPart.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			this.txtStartVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
			this.txtEndVendor.Style.Add("FILTER","progid:DXImageTransform.Microsoft.dropshadow(OffX=5, OffY=5, Color='gray', Positive='true')");
            // The sequence and count boxes get the NumericBox behavior file resolved under the
            // application path, so an application path of /app gives
            // url(/app/CommonUtility/BelvodexClass/NumericBox.htc).
            this.txtStartSeq.Style.Add("behavior","url("+Request.ApplicationPath+"/CommonUtility/BelvodexClass/NumericBox.htc)");
            this.txtEndSeq.Style.Add("behavior","url("+Request.ApplicationPath+"/CommonUtility/BelvodexClass/NumericBox.htc)");
            this.txtCount.Style.Add("behavior","url("+Request.ApplicationPath+"/CommonUtility/BelvodexClass/NumericBox.htc)");

			// The null test is needed because a Hashtable indexer throws on a null key; a value
			// missing from the table, such as an empty one, gives null, so ordinary postbacks like
			// toolbar clicks skip the switch.
			object index=this.Hidden1.Value==null ? null : SwitchCaseTables.PrintRanking01[this.Hidden1.Value];
			if(index==null)return;

            // The cast holds because every value stored in the table is a boxed int.
            switch((int)index)
			{
				#region "Start Iqcno"
				// The return key is set first, so the next request carrying StartIqcno lands in
				// case 1; both the sljDefaultType hint and the ven query value follow rdlType.
				case 0:
					this.Hidden1.Value="StartIqcno";
					if(this.rdlType.SelectedIndex==0)
					{
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printranking01");
					}
					else
					{
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printranking01");
					}

					break;
				// Expects a String[] in Session with the inspection number at index 0 and the
				// sequence at index 1; clearing the slot stops the same pick from being copied
				// again on a later request.
				case 1:
					this.Hidden1.Value=null;
					if(Session["sljQualityVensub"]!=null)
					{
						this.txtStartIqcno.Text=((String[])Session["sljQualityVensub"])[0];
						this.txtStartSeq.Text=((String[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]=null;
					}
					break;
				#endregion

				#region "End Iqcno"
				// Mirrors cases 0 and 1 for the end of the range, with case 3 filling txtEndIqcno
				// and txtEndSeq.
				case 2:
					this.Hidden1.Value="EndIqcno";
					if(this.rdlType.SelectedIndex==0)
					{
						Session.Add("sljDefaultType","V");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=V",400,300,"printranking01");
					}
					else
					{
						Session.Add("sljDefaultType","S");
						JSUtil.OpenDialog(this,"vensub.aspx?ven=S",400,300,"printranking01");
					}

					break;
				case 3:
					this.Hidden1.Value=null;
					if(Session["sljQualityVensub"]!=null)
					{
						this.txtEndIqcno.Text=((String[])Session["sljQualityVensub"])[0];
						this.txtEndSeq.Text=((String[])Session["sljQualityVensub"])[1];
						Session["sljQualityVensub"]=null;
					}
					break;
				#endregion

				#region "Start Date"
				// Both date pickers share the ChooseDate Session slot, so which textbox gets
				// filled depends only on the return key left in Hidden1.
				case 4:
					this.Hidden1.Value="StartDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printranking01");
					break;
				case 5:
					this.Hidden1.Value=null;
					if(Session["ChooseDate"]!=null)
					{
						this.txtStartDate.Text= Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;
				#endregion

				#region "End Date"
				case 6:
					this.Hidden1.Value="EndDate";
					JSUtil.OpenDialog(this,"../../PlanManage/MrpSource/date.aspx",230,215,"printranking01");
					break;
				case 7:
					this.Hidden1.Value=null;
					if(Session["ChooseDate"]!=null)
					{
						this.txtEndDate.Text= Session["ChooseDate"].ToString();
						Session["ChooseDate"]=null;
					}
					break;
				#endregion

				#region "Start Materiel"
				// The material dialog gets its query text through the materpublicselect Session
				// key, which is set before the dialog opens; the start and end cases store
				// identical text.
				case 8:
					this.Hidden1.Value="StartPart";
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printranking01");
					break;
				// publicMaterID is copied with ToString and then cleared, so a stale pick cannot
				// fill the box twice.
				case 9:
					this.Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						this.txtStartPart.Text= Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
				#endregion

				#region "End Materiel"
				case 10:
					this.Hidden1.Value="EndPart";
					Session.Add("materpublicselect","SELECT 物料档案_基本档案.物料编号, 物料档案_基本档案.物料名称,物料档案_基本档案.物料规格,CASE 物料档案_基本档案.购制 WHEN 'P' THEN '采购' WHEN 'C' THEN '成品' WHEN 'M' THEN '自制' WHEN 'W' THEN '委外' END AS 供应形态 FROM 物料档案_基本档案 INNER JOIN 物料档案_控制档案 ON 物料档案_基本档案.物料编号 = 物料档案_控制档案.物料编号 WHERE (物料档案_基本档案.购制 IN ('P', 'C', 'M', 'W')) AND (物料档案_控制档案.计划方法 = 'MPS') AND (物料档案_基本档案.库存 = 'R') AND (物料档案_控制档案.使用状态 <> '4') ");
					JSUtil.OpenDialog(this,"../../PlanManage/MpsParameter/materpublic.aspx",500,330,"printranking01");
					break;
				case 11:
					this.Hidden1.Value=null;
					if(Session["publicMaterID"]!=null)
					{
						this.txtEndPart.Text= Session["publicMaterID"].ToString();
						Session["publicMaterID"]=null;
					}
					break;
				#endregion

				#region "Start Vendor"
				// Vendor picks come back through sljQualitySupply, and unlike the Iqcno picker,
				// rdlType plays no part here.
				case 12:
					this.Hidden1.Value="StartVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printranking01");
					break;
				case 13:
					this.Hidden1.Value=null;
					if(Session["sljQualitySupply"]!=null)
					{
						this.txtStartVendor.Text=Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]=null;
					}
					break;
				#endregion

				#region "End Vendor"
				case 14:
					this.Hidden1.Value="EndVendor";
					JSUtil.OpenDialog(this,"supply.aspx",400,300,"printranking01");
					break;
				case 15:
					this.Hidden1.Value=null;
					if(Session["sljQualitySupply"]!=null)
					{
						this.txtEndVendor.Text=Session["sljQualitySupply"].ToString();
						Session["sljQualitySupply"]=null;
					}
					break;
				#endregion
			}
		}

		/*检测送出数据 */
		private bool Check()
		{
			//结束检验单号（必填项）
			bool bCheck=BelvodexTypical.IsEmptyAlert(this,"txtEndIqcno");
			if(!bCheck)return false;
			
			// txtEndSeq must not be blank because Print parses it with int.Parse and no default,
			// whereas a blank txtStartSeq becomes 0.
			bCheck=BelvodexTypical.IsEmptyAlert(this,"txtEndSeq");
			if(!bCheck)return false;

			//结束日期（必填项）
			bCheck=BelvodexTypical.IsEmptyAlert(this,"txtEndDate");
			if(!bCheck)return false;

			//结束料件（必填项）
			bCheck=BelvodexTypical.IsEmptyAlert(this,"txtEndPart");
			if(!bCheck)return false;
			
			//结束厂商（必填项）
			bCheck=BelvodexTypical.IsEmptyAlert(this,"txtEndVendor");
			if(!bCheck)return false;
			
			//结束日期
			bCheck=BelvodexTypical.IsDate(this.txtEndDate.Text);
			// Only the end date has to be present and pass IsDate; a blank start date passes here,
			// and Print replaces it with 1900-1-1.
			if(!bCheck)return false;

			if(this.txtStartDate.Text.Trim()!="")
			{
				if(!BelvodexTypical.IsDate(this.txtStartDate.Text))return false;
			}

			// Reaching here means every end field is filled and both dates passed IsDate; start
			// number, part, vendor and both sequence texts are not checked as values.
			return true;
		}

		//调用存储过程，填充数据表
		private void FillData(string sqlText,string startno,string endno,int startseq,int endseq,DateTime startiqcdate,DateTime endiqcdate,string startpart,string endpart,string startvendor,string endvendor,string vensub)
		{
			// Opens its own connection for each call and runs sqlText as a stored procedure with
			// eleven parameters; nothing is read back, and Print loads the report only after this
			// returns.
			SqlConnection sqlConnection1 = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlCommand sqlInsertCommand1 = new SqlCommand();
			sqlConnection1.Open(); 
			sqlInsertCommand1.Connection = sqlConnection1;
			sqlInsertCommand1.CommandType = CommandType.StoredProcedure;
			sqlInsertCommand1.CommandText = sqlText;

			//添加参数
			sqlInsertCommand1.Parameters.Add("@startno", System.Data.SqlDbType.Char, 9);
			// Declared sizes are char 9 for inspection numbers, int for sequences, char 20 for
			// parts, char 8 for vendors and char 1 for vensub, which fits the single V or S from
			// Print.
			sqlInsertCommand1.Parameters.Add("@endno", System.Data.SqlDbType.Char, 9);
			sqlInsertCommand1.Parameters.Add("@startseq", System.Data.SqlDbType.Int, 4);
			sqlInsertCommand1.Parameters.Add("@endseq", System.Data.SqlDbType.Int, 4);
			sqlInsertCommand1.Parameters.Add("@startiqcdate", System.Data.SqlDbType.DateTime, 8);
			sqlInsertCommand1.Parameters.Add("@endiqcdate", System.Data.SqlDbType.DateTime, 8);
			sqlInsertCommand1.Parameters.Add("@startpart", System.Data.SqlDbType.Char, 20);
			sqlInsertCommand1.Parameters.Add("@endpart", System.Data.SqlDbType.Char, 20);
			sqlInsertCommand1.Parameters.Add("@startvendor", System.Data.SqlDbType.Char, 8);
			sqlInsertCommand1.Parameters.Add("@endvendor", System.Data.SqlDbType.Char, 8);
			sqlInsertCommand1.Parameters.Add("@vensub", System.Data.SqlDbType.Char, 1);

			//取得参数的值
			sqlInsertCommand1.Parameters["@startno"].Value  = startno;
			sqlInsertCommand1.Parameters["@endno"].Value    = endno;
            sqlInsertCommand1.Parameters["@startseq"].Value = startseq;
            sqlInsertCommand1.Parameters["@endseq"].Value   = endseq;
			sqlInsertCommand1.Parameters["@startiqcdate"].Value=startiqcdate;
			sqlInsertCommand1.Parameters["@endiqcdate"].Value=endiqcdate;
			sqlInsertCommand1.Parameters["@startpart"].Value=startpart;
			sqlInsertCommand1.Parameters["@endpart"].Value=endpart;
			sqlInsertCommand1.Parameters["@startvendor"].Value=startvendor;
			sqlInsertCommand1.Parameters["@endvendor"].Value=endvendor;
			sqlInsertCommand1.Parameters["@vensub"].Value=vensub;

			// The returned row count is ignored; an exception from the procedure propagates out
			// through Print to the click handler.
			sqlInsertCommand1.ExecuteNonQuery();
			sqlConnection1.Close();
		}

		/// <summary>
		/// Builds the parameters from the form and gives the optional starts defaults, while start
		/// number, part and vendor are passed exactly as typed, blank or not.
		/// </summary>
		private void Print()
		{
			string sqlText=null;
			
			//取得数据
			string startno= txtStartIqcno.Text;
			string endno=txtEndIqcno.Text;
			// For example, " 7 " trims to "7" and gives 7, and an empty box gives "0", which gives
			// 0.
			int startseq= int.Parse(this.txtStartSeq.Text.Trim()=="" ? "0":this.txtStartSeq.Text.Trim());
			int endseq=int.Parse(this.txtEndSeq.Text);
			// A blank start date becomes 1 Jan 1900; the end date is parsed as typed after Check
			// has tested it with IsDate.
			DateTime startiqcdate= DateTime.Parse(this.txtStartDate.Text.Trim()=="" ? "1900-1-1":this.txtStartDate.Text);
			DateTime endiqcdate= DateTime.Parse(this.txtEndDate.Text);
			string startpart= this.txtStartPart.Text;
			string endpart= this.txtEndPart.Text;
			
			string startvendor=this.txtStartVendor.Text;
			string endvendor=this.txtEndVendor.Text;
			string vensub=this.rdlType.SelectedIndex==0 ? "V":"S";
			
			// Indexes 0 to 3 map in order to pr_printranking01 to pr_printranking04; the report
			// switch below pairs the same indexes with CrystalReport9 to CrystalReport12.
			switch(this.drpChoose.SelectedIndex)
			{
				case 0:
					sqlText="[pr_printranking01]";
					break;
				case 1:
					sqlText="[pr_printranking02]";
					break;
				case 2:
					sqlText="[pr_printranking03]";
					break;
				case 3:
					sqlText="[pr_printranking04]";
					break;
			}

			//调用存储过程，填充数据表
			FillData(sqlText,startno,endno,startseq,endseq,startiqcdate,endiqcdate,startpart,endpart,startvendor,endvendor,vensub);

			//报表打印
			ReportDocument cr = new ReportDocument();
			// The loaded ReportDocument is stored in Session under reportSource for the common
			// print page, and Response.Redirect ends the current response, so the break after it
			// is not reached.
			switch(this.drpChoose.SelectedIndex)
			{
				case 0:
					cr.Load(Server.MapPath(Request.ApplicationPath + "/Quality/Report/CrystalReport9.rpt"));
					Session["reportSource"] = cr;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case 1:
					cr.Load(Server.MapPath(Request.ApplicationPath + "/Quality/Report/CrystalReport10.rpt"));
					Session["reportSource"] = cr;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case 2:
					cr.Load(Server.MapPath(Request.ApplicationPath + "/Quality/Report/CrystalReport11.rpt"));
					Session["reportSource"] = cr;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
				case 3:
					cr.Load(Server.MapPath(Request.ApplicationPath + "/Quality/Report/CrystalReport12.rpt"));
					Session["reportSource"] = cr;
					Response.Redirect(UIUtil.GetCommonPagePath(Request) + "/Print/Default.htm");
					break;
			}
		}
		


		/// <summary>
		/// Dispatches on the sender's ToString text, which the cases match as ToolbarButton -
		/// followed by the button id, so renaming a button id changes which case it hits.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			switch(sender.ToString())
			{
				case	"ToolbarButton - btnPrint":
					//检测送出数据
					if(!Check())return; 
					//打印报表
					Print();
					break;
				// Looks for a static help file on disk first, then asks DBUtil whether a help
				// entry exists and opens the shared Help page, and otherwise alerts the text that
				// Info(1400) returns.
				case	"ToolbarButton - btnHelp":
					//程序说明
					if(System.IO.File.Exists(Server.MapPath(Request.ApplicationPath)+"\\help\\Quality\\Report\\printranking.htm"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/help/Quality/Report/printranking.htm",250); 
					else if(brametra.DBUtil.IsHelpExists("Production/Print/printranking.aspx"))
						JSUtil.OpenIEWindowRight(this,Request.ApplicationPath+"/CommonPage/Help.aspx?FileName=Quality/Report/printranking.aspx",250); 
					else JSUtil.Alert(this,new brametra.ZenberiaDataBase().Info(1400));
					break;
				case	"ToolbarButton - btnExit":
					//关闭窗口	
					JSUtil.CloseWindow(this);
					break;
			}
		}


	}
}
