/*
 * Displays a Crystal report in the browser and carries out page commands sent in the "action"
 * request parameter. The report arrives once through Session["reportSource"]. The first request
 * moves it into the application cache under a fresh GUID kept in view state, so postbacks find the
 * report again while the session slot is freed. Each request re-applies logon info and margins,
 * binds the viewer created in ContentView_Init, and then performs the action. Print and showAll
 * replace that single viewer with one absolutely positioned viewer per report page.
 */
using System;
using CrystalDecisions.CrystalReports.Engine;

namespace brametra.CommonPage.Print
{
	/// <summary>
	/// 预览报表
	/// </summary>
	public class ContentView : System.Web.UI.Page
	{
		protected CrystalDecisions.Web.CrystalReportViewer theCrystalReportViewer;
		protected int m_nTotalPage = 1;   //报表总页数
		/// <summary>
		/// The print-option content size is divided by this ratio to get the on-screen pixel size;
		/// for example, a content width of 14990 becomes 1000 px.
		/// </summary>
		protected static double g_nRatio = 14.99;//设置放大倍数，放大倍数越大，精度越高
		protected int m_nWidth;  //记录报表页面的宽度
		protected int m_nHeight; //记录报表页面的高度
		protected bool m_bShowAll; //判断是否显示全部报表


		private void Page_Load(object sender, System.EventArgs e)
		{
			//得到报表源
			if (ViewState["reportSourceKey"] == null && Session["reportSource"] == null)
			{
				return;
			}

			if (ViewState["reportSourceKey"] == null)
			{
				String sKey = Guid.NewGuid().ToString();
				ViewState["reportSourceKey"] = sKey;
				// Sliding expiration equal to the session timeout keeps the report available for
				// as long as the page keeps using it.
				Cache.Insert(sKey, Session["reportSource"], null,
					System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(Session.Timeout));
				Session["reportSource"] = null;
			}

			string reportSourceKey = (string)ViewState["reportSourceKey"];
			CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource = 
				(CrystalDecisions.CrystalReports.Engine.ReportDocument)Cache[reportSourceKey]; 
			// If the cached report has expired, the page renders without a report.
			if (reportSource == null)
			{
				return;
			}
			
			brametra.CommonUtility.GlobalUtil.SetDatabaseLogonInfo(reportSource);

			//设置报表页面边距
			CrystalDecisions.Shared.PageMargins pms = new CrystalDecisions.Shared.PageMargins(340,510,397,851); 
			reportSource.PrintOptions.ApplyPageMargins(pms);
			
			//取得报表页面宽和高以及放大倍数g_nRatio，得出报表原来宽和高
			m_nWidth = Convert.ToInt32(reportSource.PrintOptions.PageContentWidth/g_nRatio);
			m_nHeight = Convert.ToInt32(reportSource.PrintOptions.PageContentHeight/g_nRatio);

			Bind2CrystalReportViewer(reportSource);
			// Only one action runs per request. The nextPage, previousPage, firstPage and lastPage
			// actions switch the viewer to single-page mode before navigating.
			if (Request["action"] == "print") 
			{
				PrintPreview(reportSource);
				JSUtil.ExecuteClientScriptOnWindowLoad(this, "print();");
			}
			else if (Request["action"] == "zoom") 
			{
				// zoomFactor must be an integer string, or Int32.Parse throws.
				theCrystalReportViewer.Zoom(Int32.Parse(Request["zoomFactor"]));
			}
			else if (Request["action"] == "nextPage") 
			{
				theCrystalReportViewer.SeparatePages = true;
				theCrystalReportViewer.ShowNextPage();

			}
			else if (Request["action"] == "previousPage") 
			{
				theCrystalReportViewer.SeparatePages = true;
				theCrystalReportViewer.ShowPreviousPage();

			}
			else if (Request["action"] == "showAll") 
			{
				PrintPreview(reportSource);
			}
			else if (Request["action"] == "firstPage") 
			{
				theCrystalReportViewer.SeparatePages = true;
				theCrystalReportViewer.ShowFirstPage();
			}
			else if (Request["action"] == "lastPage") 
			{
				theCrystalReportViewer.SeparatePages = true;
				theCrystalReportViewer.ShowLastPage();
			}
			else if (Request["action"] == "output")
			{
				// The report is put back in the session for the output page, which opens in a
				// centred window.
				Session["reportSource"] = reportSource;
				JSUtil.OpenIEWindowCenter(this,UIUtil.GetCommonPagePath(Request) + "/Frame.aspx?sSrc=Print/Output.aspx&sTitle=" + Server.UrlEncode("报表输出"), 211, 170);
			}


			//设置报表页面大小
			if (this.theCrystalReportViewer.PageZoomFactor <= 100)
			{
				this.theCrystalReportViewer.Style["width"] = 
					string.Format("{0}px", Convert.ToInt32((this.m_nWidth * this.theCrystalReportViewer.PageZoomFactor/100)));
				this.theCrystalReportViewer.Style["height"] = 
					string.Format("{0}px", Convert.ToInt32((this.m_nHeight * this.theCrystalReportViewer.PageZoomFactor/100)));
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Init += new EventHandler (this.ContentView_Init);
		}
		#endregion

		//自定义方法:页面加载时，预览报表
		private void PrintPreview(CrystalDecisions.CrystalReports.Engine.ReportDocument source)
		{	
			//进行预览状态标识
			Session["bStartPreview"] = true; //开始预览标志
			theCrystalReportViewer.PageZoomFactor = 100; //设置预览页面的放大倍数
			//将“显示所有页”设置为false
			theCrystalReportViewer.SeparatePages = true; //显示单独一页
					
			//获取报表页面总数
			theCrystalReportViewer.Navigate +=new CrystalDecisions.Web.NavigateEventHandler(theCrystalReportViewer_Navigate);
			// Jumping to the last page raises Navigate, whose handler stores the new page number
			// in m_nTotalPage. The loop below relies on that count, which stays 1 if no navigation
			// event fires.
			theCrystalReportViewer.ShowLastPage(); //获得报表的总页数

			//删除页面上的默认报表
			this.FindControl("ContentView").Controls.Remove(theCrystalReportViewer); 

			//使用循环将总页数按照原来格式输出
			for(int i = 1; i <= m_nTotalPage; i++)
			{				
				// Each page gets a new viewer placed at top (i-1)*m_nHeight, so page 3 of 1400-px
				// pages starts at 2800 px. The IDs crystalReportViewer1, crystalReportViewer2 and
				// so on keep the controls distinct, and nPercentage records progress, for example
				// 50 after page 2 of 4.
				theCrystalReportViewer = new CrystalDecisions.Web.CrystalReportViewer();
				this.FindControl("ContentView").Controls.Add(theCrystalReportViewer);				
				Bind2CrystalReportViewer(source); //加载报表数据
				
				//设置报表报表查看器的位置
				theCrystalReportViewer.Attributes.Add("style", 
					string.Format("width: {0}px; height: {1}px;position:absolute;top:{2}px;left:0px", 
					this.m_nWidth, this.m_nHeight, (i - 1) * m_nHeight));

				//保证控件的唯一性
				theCrystalReportViewer.ID = "crystalReportViewer" + i.ToString(); 
				
				//显示第i页报表
				theCrystalReportViewer.ShowNthPage(i); 
				
				//设置进度条标识
				this.Session["nPercentage"] = (i * 100)/m_nTotalPage;	

			}

			//设置预览状态标识
			Session["bEndPreview"] = true;	//结束预览标志
		}

		//得到报表总页数
		private void theCrystalReportViewer_Navigate(object source, CrystalDecisions.Web.NavigateEventArgs e)
		{
			// After ShowLastPage, NewPageNumber is the number of the last page, which is the page
			// count.
			m_nTotalPage = e.NewPageNumber;
		}

		//页面初始化时加载报表显示器
		private void ContentView_Init(object sender, System.EventArgs e)
		{
			// Creating the viewer in Init and adding it to the ContentView container means it
			// exists before view state and events are processed.
			theCrystalReportViewer = new CrystalDecisions.Web.CrystalReportViewer();
			this.FindControl("ContentView").Controls.Add(theCrystalReportViewer);
		}
		
		//将报表源复制到报表查看器中
		private void Bind2CrystalReportViewer(CrystalDecisions.CrystalReports.Engine.ReportDocument reportSource) 
		{ 
			theCrystalReportViewer.ReportSource = reportSource; 
			theCrystalReportViewer.DataBind(); 
			// Hides the viewer's own group tree and toolbar, leaving navigation to the action
			// parameter.
			theCrystalReportViewer.DisplayGroupTree = false;                                            
			theCrystalReportViewer.DisplayToolbar = false; 
		}

		//读取视图
		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(savedState);
			// The value is read after the base load. SaveViewState always writes it, so the cast
			// finds a value on postbacks.
			m_bShowAll = (bool)ViewState["bShowAll"];
		}

		//保存页面视图
		protected override object SaveViewState()
		{
			// The value is set before base.SaveViewState so that it is included in the saved
			// state.
			ViewState["bShowAll"] = m_bShowAll;
			return base.SaveViewState();
		}
	}
}
