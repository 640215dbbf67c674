/*
 * Prints a Crystal Report for a range of product codes across a span of years. The OK button or a
 * load with Event=OnEnterPress calls DealWithPrint. DealWithPrint validates with InspectData and
 * confirms with HaveClientData that a SQL query returns rows. It then loads lotclient_CR1.rpt,
 * fills its parameters in SetParameters and passes it to the shared print page through
 * Session["reportSource"] and a redirect. No record selection formula is set, so the ranges reach
 * the report only as the @v_ parameters. A code picked in a lookup popup returns through the BomID
 * session key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Drawing.Printing;

namespace brametra.SalesOrder.Statistics
{
	/// <summary>
	/// lotclient_main 的摘要说明。
	/// </summary>
	public class lotclient_main : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtYear2;
		protected System.Web.UI.WebControls.TextBox txtYear1;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox txtProduce2;
		protected System.Web.UI.WebControls.TextBox txtProduce1;
		protected Microsoft.Web.UI.WebControls.Toolbar Toolbar1; 
 

		/// <summary>
		/// Text_OnDlbClick runs first, so a code returned by a lookup popup is in its box before an
		/// Enter-triggered print reads the form.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			Text_OnDlbClick();
			if(Request.QueryString["Event"]=="OnEnterPress")
			{
				JSUtil.ExecuteBlock(this,"lotclient_main.action=\"lotclient_main.aspx\"");
				DealWithPrint();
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
			this.Toolbar1.ButtonClick += new System.EventHandler(this.Toolbar1_ButtonClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 设置水晶报表的参数
		private ReportDocument SetParameters(ReportDocument source)
		{
			ParameterValues aParameterValues=new ParameterValues();

			//传递打印者信息
			ParameterDiscreteValue thePrintName=new ParameterDiscreteValue();
			string strQuery="select 岗位名称 from  基础信息_岗位编号  "
				+" where  岗位编号 in (select 岗位编号  from  基础信息_用户口令 "
				+" where  用户帐号='"+Session["uid"].ToString().Replace("'","''")+"')";
			DBZenberia aDB=new DBZenberia();
			if(aDB.ExecuteSelectCommand(strQuery,"基础信息_岗位编号")>0)
			{
				thePrintName.Value=aDB.theDataSet.Tables["基础信息_岗位编号"].Rows[0][0].ToString();
			}
			else
			{
				thePrintName.Value="";
			}
			aParameterValues.Add(thePrintName);
			source.DataDefinition.ParameterFields["打印者"].ApplyCurrentValues(aParameterValues);


			//传递报表参数
			ParameterDiscreteValue thePrintParam=new ParameterDiscreteValue();
			thePrintParam.Value="[产品编号： "+this.txtProduce1.Text+"--"+this.txtProduce2.Text+"][年度： "+this.txtYear1.Text+"--"
				+this.txtYear2.Text+"]";
			aParameterValues.Clear();
			aParameterValues.Add(thePrintParam);
			source.DataDefinition.ParameterFields["打印范围"].ApplyCurrentValues(aParameterValues);

			//传递参数
			ParameterDiscreteValue theBeginYear=new ParameterDiscreteValue();
			ParameterDiscreteValue theEndYear=new ParameterDiscreteValue();
			ParameterDiscreteValue theBeginProduce=new ParameterDiscreteValue();
			ParameterDiscreteValue theEndProduce=new ParameterDiscreteValue();
			// Years go in as integers, product codes as the untrimmed box text; a second
			// collection t is cleared between the four fields.
			theBeginYear.Value=int.Parse(txtYear1.Text);
			theEndYear.Value=int.Parse(txtYear2.Text);
			theBeginProduce.Value=this.txtProduce1.Text;
			theEndProduce.Value=this.txtProduce2.Text;
			ParameterValues t = new ParameterValues();
			t.Add(theBeginYear);
			source.DataDefinition.ParameterFields["@v_beginYear"].ApplyCurrentValues(t);
			t.Clear();
			t.Add(theEndYear);
			source.DataDefinition.ParameterFields["@v_endYear"].ApplyCurrentValues(t);
			t.Clear();
			t.Add(theBeginProduce);
			source.DataDefinition.ParameterFields["@v_beginProduce"].ApplyCurrentValues(t);
			t.Clear();
			t.Add(theEndProduce);
			source.DataDefinition.ParameterFields["@v_endProduce"].ApplyCurrentValues(t);

			return source;
		}
		#endregion	
		
		#region 产品编号_DblClick
		/// <summary>
		/// Fills the box from BomID in session when clickedid is present and BomID is set. The
		/// value is removed after use so it fills the box only once.
		/// </summary>
		private void Text_OnDlbClick()
		{
			if(Request.QueryString["clickedid"]!=null)
			{
				//displaying BomID
				TextBox txtClickedID=(TextBox)this.Page.FindControl(Request.QueryString["clickedid"].ToString());
				if(Session["BomID"]!=null)
				{
					txtClickedID.Text=Session["BomID"].ToString().Trim();
				}
				// Removed whether or not it was set, so a stale code never fills a box on a later
				// click.
				Session.Remove("BomID");
				JSUtil.ExecuteBlock(this,"lotclient_main.action=\"lotclient_main.aspx\"");
			}
		}
		#endregion

		#region 按用户打印
		/// <summary>
		/// Alerts and stops when HaveClientData finds no rows; otherwise loads lotclient_CR1.rpt,
		/// applies SetParameters and redirects to the shared print page, which reads the report
		/// from Session["reportSource"].
		/// </summary>
		private void DoPrint_Product()
		{
			//检查是否有符合条件的数据
			if(!HaveClientData())
			{
                
				JSUtil.Alert(this,"查询条件内无数据可供打印！");
				return;
			}
			ReportDocument reportDocument=new ReportDocument();
			reportDocument.Load(Server.MapPath(Request.ApplicationPath+"/SalesOrder/Statistics/lotclient_CR1.rpt"));

			reportDocument=SetParameters(reportDocument);
			Session["reportSource"]=reportDocument;
			Response.Redirect(UIUtil.GetCommonPagePath(Request)+"/Print/Default.htm");
		}
		#endregion	

		#region 检查是否有满足查询条件的数据
		/// <summary>
		/// Returns false before any query when either year fails int.Parse. The query lists
		/// matching product rows per year and month, outer-joined with *= to 物料档案_基本档案 for the
		/// name. tot1 and tot2 sum 预计销售金额 and 销售金额 over the whole product range for that year and
		/// month, and rows where both amounts are zero are dropped. Only whether any row returns is
		/// used; a query exception counts as no data.
		/// </summary>
		private bool HaveClientData()
		{
			int iYear1;
			int iYear2;
			try
			{
				iYear1=int.Parse(this.txtYear1.Text.ToString().Trim());
				iYear2=int.Parse(this.txtYear2.Text.ToString().Trim());
			}
			catch
			{
				return false;
			}
			
			string strQuery=" select 销售订单_产品分析.物料编号,   "
				+"   销售订单_产品分析.年,     销售订单_产品分析.月,       销售订单_产品分析.预计销售金额, " 
				+"   销售订单_产品分析.销售金额,       物料档案_基本档案.物料名称," 
				+" tot1 = ( select sum( a.预计销售金额 ) " 
				+"         from 销售订单_产品分析 a     "
				+"        where ( a.物料编号  >= '"+this.txtProduce1.Text.ToString().Replace("'","''")+"' ) and   "
				+"              ( a.物料编号  <= '"+this.txtProduce2.Text.ToString().Replace("'","''")+"' ) and  "
				+"              ( a.年 = 销售订单_产品分析.年 ) and  "
				+"             ( a.月 = 销售订单_产品分析.月 ) ),  "
				+"  tot2 = ( select sum( b.销售金额 )  " 
				+"         from 销售订单_产品分析 b   "
				+"       where ( b.物料编号 >= '"+this.txtProduce1.Text.ToString().Replace("'","''")+"' ) and       "
				+"             ( b.物料编号 <= '"+this.txtProduce2.Text.ToString().Replace("'","''")+"' ) and  "
				+"               ( b.年 = 销售订单_产品分析.年 ) and   "
				+"              ( b.月 = 销售订单_产品分析.月 ) )"
				+"    from 销售订单_产品分析,          物料档案_基本档案  "
				+"    where ( 销售订单_产品分析.物料编号 *= 物料档案_基本档案.物料编号 ) and  "
				+"  ( ( 销售订单_产品分析.物料编号 >= '"+this.txtProduce1.Text.ToString().Replace("'","''")+"' ) and  "
				+"  ( 销售订单_产品分析.物料编号 <= '"+this.txtProduce2.Text.ToString().Replace("'","''")+"' ) and  "
				+"  ( 销售订单_产品分析.年 >= "+iYear1.ToString()+" ) and    "
				+"  ( 销售订单_产品分析.年 <= "+iYear2.ToString()+" ) and    "
				+"   (销售订单_产品分析.销售金额 <> 0 or    "
				+"   销售订单_产品分析.预计销售金额 <> 0) )   "
				+"  order by 销售订单_产品分析.物料编号 asc,  销售订单_产品分析.年 asc,     销售订单_产品分析.月 asc   ";
						

			DBZenberia aDB=new DBZenberia();
			int iRecordsAffected=0;
			try
			{
				iRecordsAffected=aDB.ExecuteSelectCommand(strQuery,"产品分析_基本档案");
			}
			catch
			{}
			
			if(iRecordsAffected<1)
			{
				return false;
			}
            
			return true;
		}

		#endregion	

		/// <summary>
		/// There is one report, so after InspectData passes it always calls DoPrint_Product.
		/// </summary>
		private void DealWithPrint()
		{
			// 输入条件是否合法
			if(!InspectData())
			{
				return;
			}
			//按产品编号打印
			DoPrint_Product();
		}
		#region InspectData
		/// <summary>
		/// 检查输入条件的合法性
		/// </summary>
		/// <returns>true:输入合法			false:输入不合法</returns>
		private bool InspectData()
		{
			//这里检查起始期间结束期间的合法性
			if(this.txtProduce2.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"结束产品编号不能为空！");
				JSUtil.Focus(this,"document.all.txtProduce2");
				return false;
			}
			// Rejects only when both years are blank; a single blank year goes on to
			// IVUtil.InspectYear below, which decides whether it passes.
			if(this.txtYear2.Text.ToString().Trim()==""&&this.txtYear1.Text.ToString().Trim()=="")
			{
				JSUtil.Alert(this,"年份不能为空！");
				JSUtil.Focus(this,"document.all.txtYear2");
				return false;
			}

			//这里检查年份输入的合法性
			if(!IVUtil.InspectYear(this.txtYear1.Text.ToString().Trim())||!IVUtil.InspectYear(this.txtYear2.Text.ToString().Trim()))
			{
				JSUtil.Alert(this,"年份输入错误！");
				JAUtil.Select(this, "document.all.txtYear2");
				return false;
			}
			return true;
		}
		#endregion
		/// <summary>
		/// Only OK and Exit are handled, matched on the sender's ToString text; any other button
		/// does nothing.
		/// </summary>
		private void Toolbar1_ButtonClick(object sender, System.EventArgs e)
		{
			if (sender.ToString()=="ToolbarButton - btnOK")
			{
				DealWithPrint();
			}
			else if (sender.ToString()=="ToolbarButton - btnExit")
			{
				JSUtil.CloseParent(this);
			}	
		}
	} 
}
